// Stand-in for Nuance's dictation service (not the real one): serves POST
// /NMDPAsrCmdServlet/dictation?appId=&appKey=&id= on 127.0.0.1, takes the posted 16-bit mono PCM
// at the rate named in Content-Type, hands it to Debian's pocketsphinx (English only) and answers
// 200 with the recognized text, 204 when nothing is recognized, 406 for a language it lacks.
// Prints "dictation <speaker id> <language>" for each request.
// Usage: NuanceStub.exe <port>
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace NuanceStub
{
    static class Program
    {
        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("listening");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                string language = request.Headers["Accept-Language"] ?? "";
                Console.WriteLine("dictation " + request.QueryString["id"] + " " + language);
                string text = null;
                if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/NMDPAsrCmdServlet/dictation")
                    context.Response.StatusCode = 404;
                else if (!language.StartsWith("en", StringComparison.OrdinalIgnoreCase))
                    context.Response.StatusCode = 406;
                else
                {
                    Match rate = Regex.Match(request.ContentType ?? "", @"rate=(\d+)");
                    text = Recognize(request.InputStream, rate.Success ? int.Parse(rate.Groups[1].Value) : 16000);
                    context.Response.StatusCode = text.Length > 0 ? 200 : 204;
                }
                if (!string.IsNullOrEmpty(text))
                {
                    byte[] body = Encoding.UTF8.GetBytes(text);
                    context.Response.ContentType = "text/plain";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// Writes the PCM into a WAV file and returns what pocketsphinx_continuous hears in it.
        /// </summary>
        static string Recognize(Stream pcm, int rate)
        {
            MemoryStream samples = new MemoryStream();
            pcm.CopyTo(samples);
            string file = Path.GetTempFileName();
            using (BinaryWriter wav = new BinaryWriter(File.Create(file)))
            {
                wav.Write(Encoding.ASCII.GetBytes("RIFF"));
                wav.Write((int)samples.Length + 36);
                wav.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                wav.Write(16);
                wav.Write((short)1);
                wav.Write((short)1);
                wav.Write(rate);
                wav.Write(rate * 2);
                wav.Write((short)2);
                wav.Write((short)16);
                wav.Write(Encoding.ASCII.GetBytes("data"));
                wav.Write((int)samples.Length);
                wav.Write(samples.ToArray());
            }
            ProcessStartInfo info = new ProcessStartInfo("pocketsphinx_continuous",
                "-infile " + file + " -samprate " + rate + " -logfn /dev/null")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process sphinx = Process.Start(info))
            {
                string text = sphinx.StandardOutput.ReadToEnd();
                sphinx.WaitForExit();
                File.Delete(file);
                return Regex.Replace(text, @"\s+", " ").Trim();
            }
        }
    }
}
