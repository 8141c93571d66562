// Stand-in for the tracking service (not the real one): an HTTP listener on 127.0.0.1 that
// records each hit it receives, as "hit <action> <client id>", to its output.
// Usage: TrackingStub.exe <port>
using System;
using System.Net;

namespace TrackingStub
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
                Console.WriteLine("hit " + context.Request.QueryString["action"] + " " + context.Request.QueryString["cid"]);
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }
    }
}
