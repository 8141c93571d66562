/*
 * Launches a compiled stub server under mono with a port argument, collects its standard output
 * lines in a shared list, and lets tests block until a matching line appears. The constructor
 * waits for the line "listening", so a fixture is ready to use once constructed. Dispose kills the
 * process if it is still running. The repository root is found once, by walking up from the test
 * binary's folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Starts a stand-in of stubs/ on 127.0.0.1 and collects what it prints.
    /// </summary>
    public class StubProcess : IDisposable
    {
        public static readonly string Root = FindRoot();
        private readonly Process process;
        private readonly List<string> lines = new List<string>();

        public StubProcess(string name, int port, params string[] more)
        {
            // Stubs are expected at stubs/<name>/bin/Debug/net48/<name>.exe under the root. Extra
            // arguments follow the port, separated by spaces.
            string exe = Path.Combine(Root, "stubs", name, "bin", "Debug", "net48", name + ".exe");
            process = Start(exe, port + " " + string.Join(" ", more), null);
            // Output arrives on a background thread, so lines are added under the same lock that
            // WaitFor takes, and the null Data raised at end of stream is dropped. The handler is
            // attached before BeginOutputReadLine so that early lines are caught.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            WaitFor(l => l == "listening");
        }

        public static Process Start(string exe, string arguments, IDictionary<string, string> environment)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            // The given variables are layered over the inherited environment, replacing any
            // variable of the same name.
            if (environment != null)
            {
                foreach (var pair in environment) info.EnvironmentVariables[pair.Key] = pair.Value;
            }
            return Process.Start(info);
        }

        /// <summary>
        /// Polls up to 200 times at 50 ms, about ten seconds in all. Once at least count lines
        /// match, it returns all of them; the lock is released during each sleep.
        /// </summary>
        public List<string> WaitFor(Func<string, bool> match, int count = 1)
        {
            for (int i = 0; i < 200; i++)
            {
                lock (lines)
                {
                    List<string> found = lines.FindAll(l => match(l));
                    if (found.Count >= count) return found;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("stand-in printed no such line");
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.Dispose();
        }

        private static string FindRoot()
        {
            // Walks up one directory at a time until it reaches the folder that holds
            // CallRecorder.slnx.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "CallRecorder.slnx"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}
