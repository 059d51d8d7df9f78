// Stand-in for the game's web servers: one HTTP listener on 127.0.0.1 that hands each request, with its
// url-encoded form, to the game's web API (/client.php, /{Platform}.txt, /avatar/ID) or the ZENVINIA API (/api/...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class HttpServer
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly WebApi Web = new WebApi();
        public readonly ZenviniaApi Zenvinia = new ZenviniaApi();

        public HttpServer(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            Web.Address = Zenvinia.Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public int Port { get; private set; }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "http" }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var form = ParseForm(context.Request.Url.Query.TrimStart('?'));
                foreach (var pair in ParseForm(body))
                    form[pair.Key] = pair.Value;

                byte[] reply;
                lock (this)
                {
                    reply = path.StartsWith("/api/") || path.StartsWith("/ghost/")
                        ? Zenvinia.Handle(context.Request.HttpMethod, path, form, body)
                        : Web.Handle(path, form);
                }
                if (reply == null)
                    context.Response.StatusCode = 404;
                else
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("server: " + e);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }

        private static Dictionary<string, string> ParseForm(string text)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }
    }
}
