using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Manager.Core.Helpers;
using Manager.Core.ViewModels;
using Norbezo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs LogsManager against the README's FTP server with TLS on the port of App.config, with a
    /// certificate made for each test and trusted by its hash alone, and the Logs folder that
    /// LogsManager builds under CommonApplicationData.
    /// </summary>
    public class LogsManagerTests : IDisposable
    {
        private static readonly string Dymension = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dymension");
        private static readonly string Logs = Path.Combine(Dymension, "Logs");
        private static readonly string LogsSent = Path.Combine(Logs, "LogsSent");
        private readonly string _ftpRoot = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string _certificate = Path.GetTempFileName();
        private readonly Process _server;

        public LogsManagerTests()
        {
            Directory.CreateDirectory(Path.Combine(_ftpRoot, "files"));
            Directory.CreateDirectory(Logs);
            Process.Start(new ProcessStartInfo("openssl", "req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=127.0.0.1 -keyout \"" +
                _certificate + "\" -out \"" + _certificate + "\"") { UseShellExecute = false }).WaitForExit();
            var trusted = new X509Certificate2(_certificate).GetCertHashString();
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => certificate.GetCertHashString() == trusted;
            _server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ftps_server.py") +
                "\" 127.0.0.1 2122 \"" + _ftpRoot + "\" logs \"<FTP_PASSWORD>\" \"" + _certificate + "\"") { UseShellExecute = false });
            if (!WaitFor(() => Common.CheckInternetConnection(10)))
            {
                StopServer();
                Assert.Fail("the FTP server did not start");
            }
            LogsManager.Initialize();
        }

        public void Dispose()
        {
            LogsManager.Dispose();
            StopServer();
            Directory.Delete(Dymension, true);
            Directory.Delete(_ftpRoot, true);
            File.Delete(_certificate);
            ServicePointManager.ServerCertificateValidationCallback = null;
        }

        private void StopServer()
        {
            if (!_server.HasExited)
            {
                _server.Kill();
                _server.WaitForExit();
            }
        }

        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200; i++)
            {
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        private string[] Uploaded()
        {
            return Directory.GetFiles(Path.Combine(_ftpRoot, "files"));
        }

        [Fact]
        public void EachLogIsUploadedUnderItsRemoteNameAndFiledInLogsSent()
        {
            File.WriteAllText(Path.Combine(Logs, "app.log"), "app started");
            File.WriteAllText(Path.Combine(Logs, "updater.log"), "update done");

            LogsManager.SendPreviousLogs();

            Assert.True(WaitFor(() => Directory.GetFiles(Logs).Length == 0 && Uploaded().Length == 2), "the logs were not all sent");
            var app = Assert.Single(Uploaded(), f => Path.GetFileName(f).Contains("_app_"));
            var updater = Assert.Single(Uploaded(), f => Path.GetFileName(f).Contains("_updater_"));
            Assert.Matches(@"^[0-9A-F]*_app_\d+\.log$", Path.GetFileName(app));
            Assert.Matches(@"^[0-9A-F]*_updater_\d+\.log$", Path.GetFileName(updater));
            Assert.Equal("app started", File.ReadAllText(app));
            Assert.Equal("update done", File.ReadAllText(updater));
            Assert.Equal(new[] { "app.log", "updater.log" }, Directory.GetFiles(LogsSent).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void ALogAlreadySentIsAppendedToItsCopy()
        {
            Directory.CreateDirectory(LogsSent);
            File.WriteAllText(Path.Combine(LogsSent, "app.log"), "first run");
            File.WriteAllText(Path.Combine(Logs, "app.log"), "second run");

            LogsManager.SendPreviousLogs();

            Assert.True(WaitFor(() => Directory.GetFiles(Logs).Length == 0), "the log was not sent");
            Assert.Equal("second run", File.ReadAllText(Assert.Single(Uploaded())));
            Assert.Equal("first runsecond run" + Environment.NewLine, File.ReadAllText(Path.Combine(LogsSent, "app.log")));
        }

        [Fact]
        public void WithTheServerDownNothingIsSent()
        {
            StopServer();
            File.WriteAllText(Path.Combine(Logs, "app.log"), "app started");

            LogsManager.SendPreviousLogs();

            Assert.False(ManagerViewModel.Connected);
            Assert.Equal(new[] { "app.log" }, Directory.GetFiles(Logs).Select(Path.GetFileName));
            Assert.Empty(Uploaded());
        }
    }
}
