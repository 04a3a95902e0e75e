using System;
using System.Configuration;
using System.Net.Sockets;

namespace Norbezo
{
    public static class Common
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static long UnixTimeNow()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// True when a TCP connection to the host:port of the appSettings key ConnectionCheckHost
        /// (www.google.com:80 when unset) opens within timeoutSeconds; false on any failure.
        /// </summary>
        public static bool CheckInternetConnection(int timeoutSeconds)
        {
            try
            {
                var hostAndPort = (ConfigurationManager.AppSettings["ConnectionCheckHost"] ?? "www.google.com:80").Split(':');
                using (var client = new TcpClient())
                {
                    var connect = client.ConnectAsync(hostAndPort[0], int.Parse(hostAndPort[1]));
                    return connect.Wait(TimeSpan.FromSeconds(timeoutSeconds)) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
