// Stand-in for the contact icon service (not the real one): serves GET /<name>.png on 127.0.0.1
// from the PNG files of a folder, as image/png; 404 when the folder has no such file.
// Usage: IconStub.exe <port> <folder>
using System;
using System.IO;
using System.Net;

namespace IconStub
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
                string name = Path.GetFileName(Uri.UnescapeDataString(context.Request.Url.AbsolutePath));
                string file = Path.Combine(args[1], name);
                Console.WriteLine("icon " + name);
                if (name.EndsWith(".png") && File.Exists(file))
                {
                    byte[] image = File.ReadAllBytes(file);
                    context.Response.ContentType = "image/png";
                    context.Response.ContentLength64 = image.Length;
                    context.Response.OutputStream.Write(image, 0, image.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
