/*
 * Checks that the uninstall tracker, run twice against a stub tracking server, reports one
 * non-empty id both times, and that cookie ids stay the same for one site and differ between
 * sites.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    public class UninstallTrackerTests
    {
        [Fact]
        public void UninstallRunsReportOneHitWithTheSameKeptId()
        {
            // A fresh random config home keeps ids from earlier runs out of this test.
            string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var environment = new Dictionary<string, string> { { "XDG_CONFIG_HOME", home } };
            string exe = Path.Combine(StubProcess.Root, "UninstallTracker", "bin", "Debug", "net48", "UninstallTracker.exe");
            using (var stub = new StubProcess("TrackingStub", 8091))
            {
                for (int run = 0; run < 2; run++)
                {
                    using (var tracker = StubProcess.Start(exe, "", environment))
                    {
                        tracker.WaitForExit();
                        Assert.Equal(0, tracker.ExitCode);
                    }
                }
                // Waits for up to two hit lines; the count check catches a wait that ended with
                // fewer.
                List<string> hits = stub.WaitFor(l => l.StartsWith("hit "), 2);
                Assert.Equal(2, hits.Count);
                Assert.StartsWith("hit Uninstall ", hits[0]);
                // Ensures an id follows the prefix, not just the prefix alone.
                Assert.True(hits[0].Length > "hit Uninstall ".Length);
                Assert.Equal(hits[0], hits[1]);
            }
        }

        [Fact]
        public void CookieIdIsKeptPerSite()
        {
            string first = Tracking.Tracker.GetIdFromCookies("site-a");
            Assert.Equal(first, Tracking.Tracker.GetIdFromCookies("site-a"));
            Assert.NotEqual(first, Tracking.Tracker.GetIdFromCookies("site-b"));
        }
    }
}
