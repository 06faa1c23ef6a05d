// Stand-in for the Allergenius server (GET api/license, POST api/report; see AllergeniusClient).
// The service is licensed, so this stand-in refuses every request as unlicensed (401): no key is valid.
// Start: mono AllergeniusServer.exe [port]   (default 5080, bound to 127.0.0.1)
using System;
using System.Net;
using System.Text;

namespace AllergeniusServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"Allergenius server stand-in on http://127.0.0.1:{port}/ (refuses every request)");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath} -> 401");
                byte[] body = Encoding.UTF8.GetBytes("{\"message\":\"Unlicensed: no valid licence key.\"}");
                context.Response.StatusCode = 401;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
