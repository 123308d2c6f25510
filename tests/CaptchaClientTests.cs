using System.Diagnostics;
using System.Text.RegularExpressions;
using SELBEVAN.Captcha.Client.Default;
using Xunit;

// Runs the stand-in from stubs/ on a free port of 127.0.0.1 while the tests run.
public sealed class StandInServer : IDisposable
{
    public string Address { get; }

    public StandInServer()
    {
        string line;
        while (!(line = this._process.StandardOutput.ReadLine()!).Contains("listening on: ")) { }
        this.Address = line[line.IndexOf("http")..];
    }

    public void Dispose() => this._process.Kill(true);

    /// <summary>
    /// Field initializers run before the constructor body, so the process is already running when
    /// the constructor reads its output.
    /// </summary>
    private readonly Process _process = Process.Start(new ProcessStartInfo("dotnet", "run ../../../../stubs/CaptchaServer.cs -- --urls http://127.0.0.1:0") { RedirectStandardOutput = true })!;
}

public class CaptchaClientTests(StandInServer server) : IClassFixture<StandInServer>
{
    [Fact]
    public async Task GetCaptchaReturnsQuizAsAsked()
    {
        foreach (var english in new[] { true, false })
        {
            var quiz = await this._client.GetCaptchaAsync(2, 4, TimeSpan.FromMinutes(1), english);
            Assert.InRange(quiz.Images.Length, 2, 4);
            Assert.StartsWith(english ? "Pick every " : "Выберите все ", quiz.Question);
        }
    }

    [Fact]
    public async Task ValidateAcceptsOnlyTheRightAnswer()
    {
        var quiz = await this._client.GetCaptchaAsync(3, 6, TimeSpan.FromMinutes(1), true);
        // Only the English question is mapped: "Pick every star" ends in "star", so the test looks
        // for "polygon".
        var element = new Dictionary<string, string> { ["circle"] = "circle", ["square"] = "rect", ["star"] = "polygon" }[quiz.Question.Split(' ')[^1]];
        var ids = Enumerable.Range(0, quiz.Images.Length).Where(i => quiz.Images[i].Contains(element)).ToArray();
        // For "...('s123')[0].value = 40 + 2;" the groups are s123, 40 and 2, so the secret value
        // is 42.
        var js = Regex.Match(quiz.JSCode, @"'(\w+)'.* (\d+) \+ (\d+)");
        CaptchaAnswer Answer(int[] chosen, int offset) => new() { Id = quiz.Id, Ids = chosen, SecretName = js.Groups[1].Value,
            SecretValue = int.Parse(js.Groups[2].Value) + int.Parse(js.Groups[3].Value) + offset };

        // The reversed order must still pass, because the server sorts the indices before
        // comparing.
        Assert.True(await this._client.ValidateAsync(Answer(ids.Reverse().ToArray(), 0)));
        // At least one icon is always of the asked kind, so dropping the first index leaves a
        // shorter, wrong set.
        Assert.False(await this._client.ValidateAsync(Answer(ids[1..], 0)));
        Assert.False(await this._client.ValidateAsync(Answer(ids, 1)));
    }

    [Fact]
    public async Task GetCaptchaThrowsServerTextOnBadCount()
    {
        // ThrowsAsync passes only when the type is exactly Exception, not a subclass.
        var error = await Assert.ThrowsAsync<Exception>(() => this._client.GetCaptchaAsync(5, 2, TimeSpan.FromMinutes(1), true));
        Assert.Contains("IconsMinCount", error.Message);
    }

    private readonly CaptchaClient _client = new(server.Address);
}
