// Stand-in for the Allergenius server (GET api/license, POST api/report; see AllergeniusClient).
// The service is licensed, so this stand-in refuses every request as unlicensed (401): no key is valid.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace AllergeniusServer
{
    public class Server
    {
        private readonly HttpListener _listener = new HttpListener();

        public Server(int port)
        {
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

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
