using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Manager.Core.Helpers;
using Manager.Core.ViewModels;
using NLog;
using Norbezo.Utils;
using RestSharp;

namespace Example
{
    /// <summary>
    /// Tries the two libraries from the command line: check PATH..., pdf PDFFILE FOLDER, get URL
    /// and sendlogs.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            switch (args.FirstOrDefault())
            {
                case "check":
                    var checks = typeof(PathCheck).GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.ReturnType == typeof(bool));
                    foreach (var path in args.Skip(1))
                    {
                        var names = checks.Where(m => (bool)m.Invoke(null, new object[] { path })).Select(m => m.Name);
                        Console.WriteLine(path + ": " + string.Join(", ", names));
                    }
                    return 0;
                case "pdf" when args.Length == 3:
                    PDFs.GenerateImageFromPdf(args[1], args[2]);
                    foreach (var file in Directory.GetFiles(args[2]))
                    {
                        Console.WriteLine(file);
                    }
                    return 0;
                case "get" when args.Length == 2:
                    var result = RestRequestUtils.Execute<Dictionary<string, object>>(new RestClient(args[1]), new RestRequest());
                    foreach (var pair in result ?? new Dictionary<string, object>())
                    {
                        Console.WriteLine(pair.Key + " = " + pair.Value);
                    }
                    return 0;
                case "sendlogs":
                    LogManager.Setup().LoadConfiguration(builder => builder.ForLogger().WriteToConsole());
                    LogsManager.Initialize();
                    LogsManager.SendPreviousLogs();
                    // The uploads run in the background; each sent log leaves the Logs folder.
                    var logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dymension", "Logs");
                    Func<int> pending = () => Directory.Exists(logs) ? Directory.GetFiles(logs).Length : 0;
                    for (int i = 0; i < 600 && ManagerViewModel.Connected && pending() > 0; i++)
                    {
                        Thread.Sleep(100);
                    }
                    LogsManager.Dispose();
                    Console.WriteLine(pending() + " log(s) left in " + logs);
                    return 0;
                default:
                    Console.Error.WriteLine("usage: Example.exe check PATH... | pdf PDFFILE FOLDER | get URL | sendlogs");
                    return 1;
            }
        }
    }
}
