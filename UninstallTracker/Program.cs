/*
 * Sends an "Uninstall" event through Tracker.Track, then waits 500 milliseconds before the process
 * exits.
 */
using System.Threading;

namespace UninstallTracker
{
    class Program
    {
        static void Main(string[] args)
        {
            Tracking.Tracker.Track("Uninstall", Tracking.Tracker.GetIdFromCookies(""), true);

            Thread.Sleep(500);
        }
    }
}
