using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Timers;
using Norbezo;
using Norbezo.Utils;
using Manager.Core.ViewModels;
using NLog;
using Timer = System.Timers.Timer;

namespace Manager.Core.Helpers
{
    /// <summary>
    /// Uploads log files one at a time over FTP with explicit TLS and files each uploaded log under
    /// LogsSent.
    /// </summary>
    public static class LogsManager
    {
        /// <summary>
        /// Holds pending uploads; each completed upload starts the next, so only one runs on the
        /// shared client at a time. The timer and the completion handler run on different threads,
        /// so both use it under a lock on itself.
        /// </summary>
        private static Queue<Action> _uploads = new Queue<Action>();

     

        #region Private Fields

        private static string _ftpUsername;
        private static string _ftpPassword;
        private static string _ftpUrl;

        private static Timer _timer;

        #endregion
        private static WebClient _client;

        /// <summary>
        /// A WebClient whose FTP requests switch to TLS (AUTH TLS) before the credentials and the
        /// logs are sent.
        /// </summary>
        private class FtpsWebClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri address)
            {
                var request = (FtpWebRequest) base.GetWebRequest(address);
                request.EnableSsl = true;
                return request;
            }
        }
        #region Public Methods

        /// <summary>
        /// Must run before StartService, SendPreviousLogs or Dispose, which all use the timer and
        /// client created here.
        /// </summary>
        public static void Initialize()
        {
            _ftpUsername = ConfigurationManager.AppSettings["LogsFtpUsername"];
            _ftpPassword = ConfigurationManager.AppSettings["LogsFtpPassword"];
            _ftpUrl = ConfigurationManager.AppSettings["LogsFtpUrl"] ?? "ftp://203.0.113.10/files/";
            _client = new FtpsWebClient {Credentials =   new NetworkCredential(_ftpUsername, _ftpPassword)};
            _client.UploadFileCompleted += ClientOnUploadFileCompleted;
            // 3600000 ms is one hour between automatic uploads.
            _timer = new Timer { Interval = 3600000 };


        }



        private static void ClientOnUploadFileCompleted(object sender, UploadFileCompletedEventArgs uploadFileCompletedEventArgs)
        {

            // If the connection check fails here, the queue is not advanced and the remaining
            // uploads wait for the next timer run.
            ManagerViewModel.Connected = Common.CheckInternetConnection(10);

            if (!ManagerViewModel.Connected)
            {
                LogManager.GetCurrentClassLogger().Warn("Disconnected");
                return;
            }

            if (uploadFileCompletedEventArgs.Error == null)
            {
                string localLogsDirectoryPath =
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                    @"\Dymension\Logs";
                string logsSentDirectoryPath =
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                    @"\Dymension\Logs\LogsSent";

                // UserState carries the local file name passed to UploadFileAsync, used to locate
                // the file both locally and in LogsSent.
                var localName = (string) uploadFileCompletedEventArgs.UserState;
                try
                {
                    if (!Directory.Exists(logsSentDirectoryPath))
                    {
                        Directory.CreateDirectory(logsSentDirectoryPath);
                    }
                }
                catch (Exception e)
                {
                    LogManager.GetCurrentClassLogger().Error("Unable to create LogsSent directory : " + e);
                }

                // When a log of the same name was already sent, its content is appended to the
                // archived copy and the local file deleted, since a move would fail on the
                // existing target.
                if (File.Exists(logsSentDirectoryPath + @"\" + localName))
                {
                    try
                    {
                        string file;
                        using (FileStream oldLogFile = new FileStream(localLogsDirectoryPath + @"\" + localName,
                            FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            using (StreamReader reader = new StreamReader(oldLogFile, System.Text.Encoding.UTF8))
                            {
                                file = reader.ReadToEnd();
                            }
                        }

                        using (FileStream logFile = File.Open(logsSentDirectoryPath + @"\" + localName,
                            FileMode.Append))
                        {
                            using (StreamWriter writer = new StreamWriter(logFile, System.Text.Encoding.UTF8))
                            {
                                writer.WriteLine(file);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogManager.GetCurrentClassLogger()
                            .Error("Unable to append new log to previous log file : " + e);
                        // The local file is kept, so its content is not lost; as on a failed
                        // delete, the queue is not advanced.
                        return;
                    }

                    try
                    {
                        File.Delete(localLogsDirectoryPath + @"\" + localName);
                    }
                    catch (IOException e)
                    {
                        LogManager.GetCurrentClassLogger().Error("Unable to delete log logFile : " + e);
                        // On a failed delete the queue is not advanced, so later uploads stay
                        // pending until the next run.
                        return;
                        
                    } 
                }
                else
                {
                    try
                    {
                        File.Move(localLogsDirectoryPath + @"\" + localName, logsSentDirectoryPath + @"\" + localName);
                    }
                    catch (Exception e)
                    {
                        LogManager.GetCurrentClassLogger().Error("Unable to move logs to logsSent directory : " + e);
                    }
                }

                // Advances the queue only after a successful upload; on an upload error the rest
                // stays queued.
                lock (_uploads)
                {
                    if (_uploads.Count > 0 && !_client.IsBusy)
                    {
                        Action next = _uploads.Dequeue();
                        next.Invoke();
                    }
                }

            }
            else
            {
                // The local file is kept, so the log is uploaded again on a later run.
                LogManager.GetCurrentClassLogger().Warn("error while uploading logs to server : " + uploadFileCompletedEventArgs.Error?.ToString());
            }

        }

        public static void SendPreviousLogs()
        {
            // Runs the upload cycle immediately, outside the hourly schedule.
            OnTimer(_timer, null);
        }

        
        public static void StartService()
        {
            _timer.Elapsed += OnTimer;
            _timer.Start();
        }

        
        public static void StopService()
        {
            _timer.Stop();
            _timer.Elapsed -= OnTimer;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// async void with no await, so it runs synchronously; exceptions are caught inside because
        /// none can reach the caller.
        /// </summary>
        private static async void OnTimer(object sender, ElapsedEventArgs e)
        {
            ManagerViewModel.Connected = Common.CheckInternetConnection(10);

            if (!ManagerViewModel.Connected)
            {
                LogManager.GetCurrentClassLogger().Warn("Disconnected");
                return;
            }

            try
            {
                string localLogsDirectoryPath =
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                    @"\Dymension\Logs\";

                string[] localLogFiles = null;

                if (Directory.Exists(localLogsDirectoryPath))
                {
                    // The LogsSent subdirectory is not returned, as GetFiles lists files only at
                    // the top level.
                    localLogFiles = Directory.GetFiles(localLogsDirectoryPath);

                }




                if (localLogFiles != null && localLogFiles.Length > 0)
                {
                    lock (_uploads)
                    {
                        // Entries left by a run that stopped on an error are listed again below.
                        _uploads.Clear();

                        foreach (string file in localLogFiles)
                        {

                            // Remote name is MAC address, file name without extension and Unix time,
                            // e.g. "<mac>_app_1700000000.log", so repeated uploads of the same file do
                            // not collide.
                            string ftpLogName = SystemHelper.GetMacAddress() + "_" + Path.GetFileNameWithoutExtension(file) + "_" + Common.UnixTimeNow() + ".log";
                            string localLogName = Path.GetFileName(file);
                      
                            // Each upload is deferred in a closure; capturing the loop variables is
                            // per-iteration in C# 5 and later foreach.
                            _uploads.Enqueue(() => { _client.UploadFileAsync(new Uri(_ftpUrl + ftpLogName), "STOR", file, localLogName); });
                           

                        }

                        // Starts only the first upload, unless a run is still uploading; the completion
                        // handler chains the rest.
                        if (_uploads.Count > 0 && !_client.IsBusy)
                        {
                            Action next = _uploads.Dequeue();
                            next.Invoke();
                        }
                    }

                }
                else
                {
                    LogManager.GetCurrentClassLogger().Info("No logs to Send");
                }
 
            }
            catch (Exception exception)
            {
               LogManager.GetCurrentClassLogger().Warn("Error while sending : " + exception);
            }
        }



        #endregion

        #region IDispose


        /// <summary>
        /// After this the class cannot be used again without calling Initialize, since the timer is
        /// set to null and the client disposed.
        /// </summary>
        public static void Dispose()
        {
            _timer.Stop();
            _timer.Elapsed -= OnTimer;
            _timer = null;
            _client.Credentials = null;
            _uploads.Clear();
            _client.UploadFileCompleted -= ClientOnUploadFileCompleted;
            _client.Dispose();
        }

        #endregion
    }
}
