using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;
using ZENVINIA;

// The ZENVINIA request layer against a responder that answers each path with a fixed body.
public class ZenviniaRequestTests : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, string> replies = new Dictionary<string, string>();
    readonly string url;
    string error;

    public ZenviniaRequestTests()
    {
        Player.Reset();
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();

        new GameObject("NewZENVINIA").AddComponent<Client>();
        ZENVINIARequests.errorDelegate = message => error = message;
        ZENVINIARequests.SetAppInfoServer(url + "/");
        ZENVINIARequests.Init("app", "code", "p1");
        replies["/api/GetApplicationInfo"] = "{\"Config\":{\"URL\":\"" + url + "\",\"PlayerOrder\":\"abab\"}}";
        Send(ZENVINIARequests.GetApplicationInfo(() => Done = true));
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string reply;
            replies.TryGetValue(context.Request.Url.AbsolutePath, out reply);
            byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "{}");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    void Send(Request request)
    {
        Client.Instance.requestQueue.Add(request);
        for (int i = 0; i < 300 && (error == null); i++)
        {
            Player.Step(0.05f);
            Thread.Sleep(5);
            if (Done)
                break;
        }
        Done = false;
    }

    bool Done;

    public void Dispose()
    {
        listener.Stop();
    }

    [Fact]
    public void AnErrorReplyOrABrokenBodyReachesTheErrorDelegate()
    {
        replies["/api/GetHighscores"] = "{\"Error\":{\"Message\":\"bad hash\"}}";
        bool called = false;
        Send(ZENVINIARequests.GetGlobalHighscores((hs, player, total, e, we) => called = true, "classic", 10, null));
        Assert.Contains("bad hash", error);
        Assert.False(called);

        error = null;
        replies["/api/GetHighscores"] = "<html>oops";
        Send(ZENVINIARequests.GetGlobalHighscores((hs, player, total, e, we) => called = true, "classic", 10, null));
        Assert.NotNull(error);
        Assert.False(called);
    }
}
