using System.Collections.Generic;
using GameServer;
using IxlaVel.Gaming.Engine;
using UnityEngine.Headless;
using Xunit;

// The web service jobs against the server stand-in; the friend ("2002") is played through the server's methods.
public class WebServiceTests : System.IDisposable
{
    readonly Relay relay = TestServers.StartRelay();
    readonly HttpServer http = new HttpServer(0);

    public WebServiceTests()
    {
        Facebook.FacebookSignIn.Logout();
        http.Start();
        TestServers.UsePorts(relay.Port, http.Port);
    }

    public void Dispose()
    {
        Facebook.FacebookSignIn.Logout();
        relay.Stop();
        http.Stop();
    }

    string Ask(params string[] pairs)
    {
        var form = new Dictionary<string, string> { { "key", "YOUR_WEBSERVICE_KEY" } };
        for (int i = 0; i < pairs.Length; i += 2)
            form[pairs[i]] = pairs[i + 1];
        lock (http)
            return System.Text.Encoding.UTF8.GetString(http.Web.Handle("/client.php", form));
    }

    void Friend(string id, string name)
    {
        Ask("method", "FacebookLogin", "fbid", id, "nickname", name);
        Ask("method", "UpdateUserStatus", "fbid", id, "userstatus", "free");
    }

    static void LogIn()
    {
        Play.Click("Settings");
        Play.Click("Settings/Facebook");
        Play.Click("Settings/Close");
    }

    // Starts Ann's program (as Play.Start, on the test's servers)
    void Start()
    {
        Player.Reset();
        Player.DataPath = Play.NewData();
        Facebook.FacebookSignIn.User = "1001:Ann";
        TestServers.UsePorts(relay.Port, http.Port);
        Scenes.Start();
        Player.Run(3);
    }

    // Ann starts with 500 coins and logs in with Facebook from the settings; then this many play online
    void StartAsAnn(int online = 1)
    {
        Start();
        Singleton<GUtility>.Me.PProgress.Coins = 500;
        LogIn();
        Assert.True(TestServers.RunUntil(() => Ask("method", "ConcurrentUsers").Contains("\"ccu\":" + online)));
    }

    [Fact]
    public void TheOnlineCountIsThePlayersOnline()
    {
        Friend("2002", "Bob");
        StartAsAnn(2);
        Play.Click("Multiplayer");
        Assert.StartsWith("2 ", Play.Text("MP/Select/Online"));
    }

    [Fact]
    public void FacebookLoginKeepsTheGuestsStatsAndAnotherDeviceReadsThemBack()
    {
        Start();
        Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon = 3;
        LogIn();
        Assert.True(TestServers.RunUntil(() => Ask("method", "GetMPParams", "fbid", "1001").Contains("\"wins\":3")));

        StartAsAnn();
        Assert.True(TestServers.RunUntil(() => Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon == 3));
    }

    [Fact]
    public void TheFriendListShowsTheOtherFacebookPlayersOrNone()
    {
        StartAsAnn();
        Play.Click("Multiplayer");
        // the spinner shows, and turns, in the frames while the list loads
        var spinner = Player.Find("Loading");
        float angle = spinner.transform.eulerAngles.z;
        bool shown = false;
        Player.Click(Player.Find("Friends"));
        for (int frame = 0; frame < 60; frame++)
        {
            Player.Step(1f / 30f);
            shown |= spinner.activeSelf;
        }
        Assert.True(shown);
        Assert.NotEqual(angle, spinner.transform.eulerAngles.z);
        Assert.False(spinner.activeSelf);
        Assert.Equal("noFriendsPlaying", Player.Find("MP/Friends/Message/Text").GetComponent<GarviZoTranslator.TextTranslator>().key);
        Friend("2002", "Bob");
        Play.Click("MP/Friends/Back");
        Play.Click("Friends", 2);
        Assert.Equal("Bob", Play.Text("Friend(Clone)/Name"));
    }

    [Fact]
    public void AFriendsChallengeIsShownAndAcceptingOpensTheRoom()
    {
        Friend("2002", "Bob");
        StartAsAnn(2);
        Assert.Contains("opponnentStatus", Ask("method", "Challenge", "fbid", "2002", "opponentfbid", "1001", "coin", "50"));
        Assert.True(TestServers.RunUntil(() => GameEngine.CurrentLayer == "ChallengeNotif"));
        Assert.Equal("Bob", Play.Text("Challenge/Name"));
        Play.Click("Accept");
        Assert.True(TestServers.RunUntil(() => Ask("method", "RetriveRoomChallenge", "fbid", "2002").Contains("fb-cha-1001")));
    }

    [Fact]
    public void TheChallengerJoinsTheRoomItsFriendOpened()
    {
        Friend("2002", "Bob");
        StartAsAnn(2);
        Play.Click("Multiplayer");
        Play.Click("Friends", 2);
        Play.Click("Friend(Clone)/Challenge", 3);
        Play.Click("Bet50");
        Assert.Contains("\"coin\":50", Ask("method", "RetriveChallenge", "fbid", "2002"));
        Assert.Contains("free", Ask("method", "ChallengeResponse", "fbid", "2002", "opponentfbid", "1001", "coin", "50", "status", "yes"));
        Ask("method", "CreateRoom", "fbid", "2002", "opponentfbid", "1001", "coin", "50", "roomid", "fb-cha-2002");
        Assert.True(TestServers.RunUntil(() => Singleton<GUtility>.Me.ChResFBRoomID == "fb-cha-2002"));
        Assert.True(TestServers.RunUntil(() => Ask("method", "RetriveRoomChallenge", "fbid", "1001") == "{\"results\":{}}"));
    }

    [Fact]
    public void TheBotsNameComesFromTheServer()
    {
        StartAsAnn();
        Play.Click("Multiplayer");
        Play.Click("Random", 3);
        Play.Click("Bet50");
        Assert.True(TestServers.RunUntil(() => Play.Text("MP/Find/NameOpponent") != "", 15));
        Assert.Contains(Play.Text("MP/Find/NameOpponent"), new[] { "Mia", "Leo", "Zoe", "Max" });
    }

    [Fact]
    public void TheBackgroundAndQuittingSetTheStatus()
    {
        StartAsAnn();
        Player.Pause(true);
        Assert.True(TestServers.RunUntil(() => Ask("method", "ConcurrentUsers").Contains("\"ccu\":0")));
        Player.Pause(false);
        Assert.True(TestServers.RunUntil(() => Ask("method", "ConcurrentUsers").Contains("\"ccu\":1")));
        Player.Quit();
        Assert.True(TestServers.RunUntil(() => Ask("method", "ConcurrentUsers").Contains("\"ccu\":0")));
    }

    [Fact]
    public void WithTheServerDownTheDefaultsStay()
    {
        http.Stop();
        Start();
        Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon = 3;
        LogIn();
        Play.Click("Multiplayer");
        Assert.StartsWith("0 ", Play.Text("MP/Select/Online"));
        Assert.Equal(3, Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon);
        string name, picture, id;
        Assert.False(Singleton<WebService>.Me.WBGetAIInfo(out name, out picture, out id));
    }

    [Fact]
    public void AnOlderChallengeWins()
    {
        Friend("2002", "Bob");
        Friend("3003", "Cat");
        Ask("method", "Challenge", "fbid", "3003", "opponentfbid", "2002", "coin", "0");
        StartAsAnn(3);
        Play.Click("Multiplayer");
        Play.Click("Friends", 2);
        Play.Click("Friend(Clone)/Challenge", 3);
        Play.Click("Bet50");
        Assert.Equal("friendHasOlder", Singleton<GUtility>.Me.MMesTT.key);
    }
}
