using System.Runtime.CompilerServices;

// stubs/api [data file] [--urls http://127.0.0.1:5080]
var dataFile = args.Length > 0 && !args[0].StartsWith("--") ? args[0] : Path.Combine(Path.GetDirectoryName(SourceFile()), "data.json");
var url = args.SkipWhile(arg => arg != "--urls").Skip(1).FirstOrDefault() ?? "http://127.0.0.1:5080";
var app = Api.Start(url, dataFile);
Console.WriteLine($"stubs/api: {string.Join(", ", app.Urls)} from {dataFile}");
app.WaitForShutdown();

static string SourceFile([CallerFilePath] string path = "") => path;
