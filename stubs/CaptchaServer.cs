// Stand-in for the captcha server that CaptchaClient calls; keeps its quizzes in memory.
#:sdk Microsoft.NET.Sdk.Web
#:property PublishAot=false
using Microsoft.Extensions.Caching.Memory;

var kinds = new[]
{
    (En: "circle", Ru: "круги", Svg: "<circle cx='20' cy='20' r='15'/>"),
    (En: "square", Ru: "квадраты", Svg: "<rect x='5' y='5' width='30' height='30'/>"),
    (En: "star", Ru: "звёзды", Svg: "<polygon points='20,2 32,38 2,15 38,15 8,38'/>"),
};
var cache = new MemoryCache(new MemoryCacheOptions());
var app = WebApplication.Create(args);

app.MapPost("api/captcha/default/create", (Request r) =>
{
    if (r.IconsMinCount < 1 || r.IconsMinCount > r.IconsMaxCount)
        return Results.Text("IconsMinCount must be from 1 to IconsMaxCount", statusCode: 400);
    var icons = Enumerable.Range(0, Random.Shared.Next(r.IconsMinCount, r.IconsMaxCount + 1)).Select(_ => Random.Shared.Next(kinds.Length)).ToArray();
    var kind = icons[Random.Shared.Next(icons.Length)];
    var (a, b) = (Random.Shared.Next(100), Random.Shared.Next(100));
    var answer = new Answer(Guid.NewGuid(), Enumerable.Range(0, icons.Length).Where(i => icons[i] == kind).ToArray(), "s" + Random.Shared.Next(), a + b);
    cache.Set(answer.Id, answer, r.CacheDuration);
    return Results.Ok(new
    {
        answer.Id,
        Question = r.IsEnglish ? $"Pick every {kinds[kind].En}" : $"Выберите все {kinds[kind].Ru}",
        JSCode = $"document.getElementsByName('{answer.SecretName}')[0].value = {a} + {b};",
        Images = icons.Select(i => "data:image/svg+xml," + Uri.EscapeDataString($"<svg xmlns='http://www.w3.org/2000/svg' width='40' height='40'>{kinds[i].Svg}</svg>")),
    });
});
app.MapPost("api/captcha/default/validate", (Answer a) => cache.TryGetValue(a.Id, out Answer? right)
    && a.Ids.Order().SequenceEqual(right!.Ids) && a.SecretName == right.SecretName && a.SecretValue == right.SecretValue);
app.Run();

record Request(TimeSpan CacheDuration, int IconsMaxCount, int IconsMinCount, bool IsEnglish);
record Answer(Guid Id, int[] Ids, string SecretName, int SecretValue);
