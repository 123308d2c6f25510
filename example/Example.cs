// Asks the captcha server at the address given for a quiz, then checks the answer typed in.
#:project ../src/client/default
using SELBEVAN.Captcha.Client.Default;

var client = new CaptchaClient(args[0]);
var quiz = await client.GetCaptchaAsync(3, 6, TimeSpan.FromMinutes(5), true);
Console.WriteLine(quiz.Question);
for (var i = 0; i < quiz.Images.Length; i++)
    Console.WriteLine($"{i}: {quiz.Images[i]}");
Console.WriteLine(quiz.JSCode);
Console.Write("Indices: ");
// Indices are separated by spaces, and repeated spaces are skipped. Anything that is not a whole
// number throws FormatException.
var ids = Console.ReadLine()!.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
Console.Write("Secret name: ");
var name = Console.ReadLine();
Console.Write("Secret value: ");
// The secret value is the sum that the printed JSCode would assign to the field with the secret
// name.
var answer = new CaptchaAnswer { Id = quiz.Id, Ids = ids, SecretName = name, SecretValue = int.Parse(Console.ReadLine()!) };
Console.WriteLine(await client.ValidateAsync(answer) ? "Accepted" : "Refused");
