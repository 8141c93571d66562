using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace Tracking
{
    /// <summary>
    /// Sends hits to the tracking service; the client id lives in a cookie file of the user's.
    /// </summary>
    public static class Tracker
    {
        private static readonly string CookieFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Tracking", "cookies.txt");

        /// <summary>
        /// The client id kept for the site ("" is the default one); a new one is made and kept when there is none.
        /// </summary>
        public static string GetIdFromCookies(string site)
        {
            string[] lines = File.Exists(CookieFile) ? File.ReadAllLines(CookieFile) : new string[0];
            string found = lines.Select(l => l.Split('\t')).Where(p => p.Length == 2 && p[0] == site).Select(p => p[1]).FirstOrDefault();
            if (found != null)
            {
                return found;
            }

            string id = Guid.NewGuid().ToString();
            Directory.CreateDirectory(Path.GetDirectoryName(CookieFile));
            File.AppendAllText(CookieFile, site + "\t" + id + Environment.NewLine);
            return id;
        }

        /// <summary>
        /// Sends one hit with the action and the client id; on its own thread when async is set
        /// (a foreground thread, so the hit still goes out when the program ends first).
        /// </summary>
        public static void Track(string action, string clientId, bool async)
        {
            string url = (ConfigurationManager.AppSettings["TrackingUrl"] ?? "http://127.0.0.1:8091/collect")
                + "?action=" + Uri.EscapeDataString(action) + "&cid=" + Uri.EscapeDataString(clientId);
            if (async)
            {
                new Thread(() => Send(url)).Start();
            }
            else
            {
                Send(url);
            }
        }

        private static void Send(string url)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadString(url);
                }
            }
            catch (WebException)
            {
                // A hit that can't go out is dropped.
            }
        }
    }
}
