using System;
using System.Collections.Generic;
using System.IO;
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
    readonly List<Dictionary<string, string>> forms = new List<Dictionary<string, string>>();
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
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            var form = new Dictionary<string, string>();
            foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=');
                form[WebUtility.UrlDecode(kv[0])] = WebUtility.UrlDecode(kv.Length > 1 ? kv[1] : "");
            }
            lock (forms) forms.Add(form);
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
    public void ACreatorSendsItsFieldsWithAFreshHashStamp()
    {
        var first = RequestCreator.GetHighscoresFromServer("classic", 10, null);
        Assert.Equal(RequestCreator.lastHashStamp, first["HashStamp"]);
        var second = RequestCreator.GetHighscoresFromServer("classic", 10, 5);
        Assert.Equal("app", first["AppID"]);
        Assert.Equal("p1", first["PlayerID"]);
        Assert.Equal("classic", first["Category"]);
        Assert.Equal("10", first["Top"]);
        Assert.False(first.ContainsKey("From"));
        Assert.Equal("5", second["From"]);
        Assert.NotEqual(first["HashStamp"], second["HashStamp"]);
        Assert.NotEqual(first["Auth"], second["Auth"]);
    }

    [Fact]
    public void HighscoresReachTheirCallbackAsRankings()
    {
        replies["/api/GetHighscores"] = "{\"HP\":{\"Id\":\"p1\",\"N\":\"Me\",\"Rk\":2,\"S\":300},"
            + "\"Hs\":[{\"Id\":\"p2\",\"N\":\"Ann\",\"Rk\":1,\"S\":500.5},{\"Id\":\"p1\",\"N\":\"Me\",\"Rk\":2,\"S\":300}],\"E\":3600,\"Tot\":2}";
        Ranking[] got = null;
        Ranking me = null;
        int? reset = null;
        Send(ZENVINIARequests.GetGlobalHighscores((hs, player, total, e, we) => { got = hs; me = player; reset = e; Done = true; }, "classic", 10, null));
        Assert.Null(error);
        Assert.Equal(2, got.Length);
        Assert.Equal("p2", got[0].id);
        Assert.Equal(500.5f, got[0].score);
        Assert.Equal(2, me.realRank);
        Assert.Equal(3600, reset);
        Assert.Contains(forms, f => f.ContainsKey("Category") && f["Category"] == "classic");
    }

    [Fact]
    public void BattlesReachTheirCallback()
    {
        replies["/api/GetBattlesInfo"] = "{\"CB\":[{\"OId\":\"p9\",\"ON\":\"Bob\",\"TR\":3,\"CR\":2,\"PW\":1,\"RW\":\"player\"}]}";
        Battle[] battles = null;
        Send(ZENVINIARequests.GetBattlesInfo(b => { battles = b; Done = true; }));
        Assert.Null(error);
        Assert.Single(battles);
        Assert.Equal("p9", battles[0].opponentId);
        Assert.Equal(2, battles[0].currentRound);
        Assert.Equal(1, battles[0].playerWins);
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
