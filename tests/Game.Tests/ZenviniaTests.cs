using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using GameServer;
using IxlaVel.Gaming.Engine;
using MiniJSON;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;
using ZENVINIA;

// The ZENVINIA challenges played from the program against the challenge server's stand-in started in-process.
public class ZenviniaTests : IDisposable
{
    readonly HttpServer http = new HttpServer(0);

    public ZenviniaTests()
    {
        http.Start();
    }

    public void Dispose()
    {
        http.Stop();
    }

    void Start(string fbUser = null)
    {
        Player.Reset();
        Player.DataPath = Play.NewData();
        Facebook.FacebookSignIn.Logout();
        Facebook.FacebookSignIn.User = fbUser;
        TestServers.UsePorts(0, http.Port);
        Scenes.Start();
        Player.Run(0.1f);
        Assert.True(TestServers.RunUntil(ZENVINIAHandler.IsInitialized));
        Player.Run(1);
    }

    static void LogIn()
    {
        Play.Click("Settings");
        Play.Click("Settings/Facebook");
        Play.Click("Settings/Close");
        Assert.True(TestServers.RunUntil(() => !PlayerProfile.isLoggedInAsGuest));
    }

    // Another player's request, stamped by the game's request creator, straight to the server.
    Dictionary<string, object> As(string player, string call, Func<Dictionary<string, string>> form, string country = null)
    {
        string me = ZENVINIARequests.playerID;
        ZENVINIARequests.SetPlayerId(player);
        var fields = form();
        ZENVINIARequests.SetPlayerId(me);
        if (country != null)
            fields["Country"] = country;
        lock (http)
            return (Dictionary<string, object>)Json.Deserialize(Encoding.UTF8.GetString(http.Zenvinia.Handle("POST", "/api/" + call, fields, "")));
    }

    void Report(string player, float score, string category = "additive", string country = null)
    {
        As(player, "SetPlayerData", () => RequestCreator.SetPlayerDataOnServer(player + "'s nick", null, null, null, null, null), country);
        As(player, "ReportHighscore", () => RequestCreator.ReportHighscoreToServer(category, score, null, null), country);
    }

    static string Text(string path)
    {
        return Player.Find(path).GetComponent<Text>().text;
    }

    static bool Shown(string path)
    {
        var go = Player.Find(path);
        return go != null && go.activeInHierarchy;
    }

    // A click, then frames in real time until the network's answer shows.
    static void Click(string path, Func<bool> until)
    {
        Play.Click(path, 0.1f);
        Assert.True(TestServers.RunUntil(until), "after " + path);
    }

    static void OpenChallenges()
    {
        Play.Click("Multiplayer");
        Assert.True(TestServers.RunUntil(() => Shown("Career/Rankings/List/Row1/Name")));
    }

    [Fact]
    public void TheGameStartsZenviniaAsAGuestOrAsTheFacebookUser()
    {
        Start("1001:Ann");
        Assert.StartsWith("G", ZENVINIARequests.playerID);
        Assert.True(PlayerProfile.isLoggedInAsGuest);
        LogIn();
        Assert.Equal("1001", ZENVINIARequests.playerID);
        Assert.Equal("Ann", PlayerProfile.myNickname);
    }

    [Fact]
    public void TheChallengeScreenShowsTheLeaderboardByTabWithTheResetCountdown()
    {
        Start("1001:Ann");
        lock (http)
            http.Web.Handle("/client.php", new Dictionary<string, string> { { "key", "YOUR_WEBSERVICE_KEY" }, { "method", "FacebookLogin" }, { "fbid", "bob" }, { "nickname", "Bob" } });
        LogIn();
        Report("bob", 300, country: "XX");
        Singleton<GUtility>.Me.ReportMPAMPWFHighScore(100);
        OpenChallenges();
        Assert.Equal("bob's nick", Text("Career/Rankings/List/Row1/Name"));
        Assert.Equal("Ann", Text("Career/Rankings/List/Row2/Name"));
        Assert.True(Shown("Career/Rankings/List/Row2/You") && Shown("Career/Rankings/List/Row1/Opponent"));
        Assert.StartsWith("Resets in", Text("Career/Header"));
        Click("Career/Country", () => !Shown("Career/Rankings/List/Row2"));
        Assert.Equal("Ann", Text("Career/Rankings/List/Row1/Name"));
        Click("Career/Friends", () => Shown("Career/Rankings/List/Row2"));
        Assert.Equal("bob's nick", Text("Career/Rankings/List/Row1/Name"));
        Report("carl", 500);
        Click("Career/Global", () => Shown("Career/Rankings/List/Row3"));
        Report("dan", 900);
        Click("Career/Refresh", () => Text("Career/Rankings/List/Row1/Name") == "dan's nick");
        Play.Click("Career/Back");
        Assert.False(Shown("NewZENVINIA/Career"));
    }

    [Fact]
    public void AnExtremeBestGoesToItsCategoryAndAdditiveScoresAddUp()
    {
        Start();
        Report("bob", 200, "open");
        Singleton<GUtility>.Me.ReportZENVINIAHighScore(150, "extreme");
        Singleton<GUtility>.Me.ReportMPAMPWFHighScore(20);
        Singleton<GUtility>.Me.ReportMPAMPWFHighScore(25);
        Player.Run(1);
        OpenChallenges();
        Assert.Equal("45", Text("Career/Rankings/List/Row1/Score"));
        ZENVINIAHandler.ShowChallengeScreen("extreme");
        Assert.True(TestServers.RunUntil(() => Text("Career/Rankings/List/Row1/Score") == "150"));
    }

    [Fact]
    public void PlayOnTheCareerScreenStartsTheBoardAndTheResultShowsTheOpponent()
    {
        Start();
        Report("bob", 300);
        OpenChallenges();
        Play.Click("Career/Play");
        Click("ChooseAvatar/Play", () => Application.loadedLevelName == "GamePlay");
        Player.Run(0.5f);
        Singleton<GUtility>.Me.ReportZENVINIAHighScore(120);
        Assert.True(TestServers.RunUntil(() => Shown("Result/Winner")));
        Assert.Equal("bob's nick", Text("Result/OpponentName"));
        Assert.Equal("120", Text("Result/PlayerResult"));
        Assert.Equal("YOU LOST!", Text("Result/Winner"));
        int retries = ZENVINIAStatistics.retries;
        Play.Click("Result/Retry");
        Assert.Equal(retries - 1, ZENVINIAStatistics.retries);
        Click("ChooseAvatar/Play", () => Application.loadedLevelName == "GamePlay");
        TestServers.RunUntil(() => false, 1);
        Singleton<GUtility>.Me.ReportZENVINIAHighScore(400);
        Assert.True(TestServers.RunUntil(() => Shown("Result/Winner")));
        Assert.Equal("YOU WON!", Text("Result/Winner"));
        Play.Click("Result/Leave");
        Assert.False(Shown("Result"));
    }

    [Fact]
    public void TheRankingsWindowWaitsWithTheLoadingWindowAndShowsAnErrorReply()
    {
        Start();
        Report("bob", 70, "classic");
        ScreenControl.Instance.mainWindowControl.Show();
        Play.Click("Main/Rankings");
        Assert.True(TestServers.RunUntil(() => Shown("Ranking/List/Row1/Score")));
        Assert.Equal("RETRIEVING GLOBAL HIGHSCORES...", ScreenControl.Instance.loadingWindowControl.GetComponent<LoadingWindowView>().messageText.text);
        Assert.False(Shown("Loading"));
        Assert.Equal("bob's nick", Text("Ranking/List/Row1/Name"));
        ScreenControl.Instance.rankingWindowControl.ShowFriendsHighscores("open");
        Assert.True(TestServers.RunUntil(() => !Shown("Ranking/List/Row1")));
        ZENVINIARequests.Init(ZENVINIARequests.appID, "forged", ZENVINIARequests.playerID);
        ScreenControl.Instance.rankingWindowControl.ShowTopscores();
        Assert.True(TestServers.RunUntil(() => Shown("Popup/Message")));
        Assert.Equal("wrong Auth for GetHighscores", Text("Popup/Message"));
    }

    [Fact]
    public void ARewardIsGrantedOnlyWhenAuthenticated()
    {
        Start();
        int coins = Singleton<GUtility>.Me.PProgress.Coins;
        Singleton<GUtility>.Me.ReportZENVINIAHighScore(80);
        Report("bob", 90, "open");
        Player.Run(1);
        ZENVINIAManager.Instance.CheckReward();
        Assert.True(TestServers.RunUntil(() => Shown("Reward/Coins")));
        Assert.Equal("50", Text("Reward/Coins"));
        Assert.Equal(coins + 50, Singleton<GUtility>.Me.PProgress.Coins);
        Play.Click("Reward/Close");
        Play.Click("Reward/Close");
        Assert.False(Shown("NewZENVINIA/Reward"));
        Assert.Equal(coins + 100, Singleton<GUtility>.Me.PProgress.Coins);

        http.Zenvinia.Now = () => DateTime.UtcNow.AddDays(7);
        Singleton<GUtility>.Me.ReportZENVINIAHighScore(80);
        TestServers.RunUntil(() => false, 1);
        var reply = As(ZENVINIARequests.playerID, "CheckReward", RequestCreator.GetRewardFromServer);
        ZENVINIAManager.Instance.AuthenticateReward(Json.Serialize(reply["Rwd"]), null, "forged", RequestCreator.lastHashStamp);
        Player.Run(1);
        Assert.False(Shown("NewZENVINIA/Reward"));
        Assert.Equal(coins + 100, Singleton<GUtility>.Me.PProgress.Coins);
    }

    // A request of the game's client, answered on the frames.
    static T Send<T>(Func<Action<T>, Request> request)
    {
        T answer = default(T);
        bool done = false;
        Client.Instance.requestQueue.Add(request(a => { answer = a; done = true; }));
        Assert.True(TestServers.RunUntil(() => done));
        return answer;
    }

    [Fact]
    public void DuelsWithABotARandomOpponentAFriendOrAnInvitedPlayer()
    {
        Start();
        Report("bob", 200, "open");
        string me = ZENVINIARequests.playerID;
        var bot = Send<Battle>(done => ZENVINIARequests.PlayRandomBattle((botEnabled, battle) => done(battle), 1));
        Assert.Equal("Bot", bot.opponentName);
        var round = Send<Battle>(done => ZENVINIARequests.ReportDuelScore(b => done(b), "bot", 250, null, 0, null, false));
        Assert.True(round.isCompleted && round.roundWinner == Result.Winner.Player);

        ZENVINIAHandler.ShowBattleScreen();
        Play.Click("NewBattle", 0.1f);
        Assert.True(TestServers.RunUntil(() => Application.loadedLevelName == "GamePlay"));
        Singleton<GUtility>.Me.ReportZENVINIAHighScore(90);
        Assert.True(TestServers.RunUntil(() => Shown("Result/Winner")));
        Assert.Equal("WAITING FOR OPPONENT...", Text("Result/Winner"));
        Play.Click("Result/Leave");
        As("bob", "Random", () => RequestCreator.ReportRandomBattleOnServer(1, 120, null, null));
        var list = Send<Battle[]>(done => ZENVINIARequests.GetBattlesInfo(b => done(b)));
        var random = Array.Find(list, b => b.opponentId == "bob");
        Assert.True(random.isCompleted && random.roundWinner == Result.Winner.Opponent && random.opponentScoreText == "120");

        Send<string>(done => ZENVINIARequests.InitBattle(s => done(s), "bob", "bob", 3, 40));
        Assert.True(Send<bool>(done => ZENVINIARequests.IsBattleStarted(b => done(b), new[] { "bob" })));
        Send<bool>(done => ZENVINIARequests.Poke(() => done(true), "bob"));
        Send<bool>(done => ZENVINIARequests.CancelBattle(() => done(true), "bob"));
        string pub = Send<string>(done => ZENVINIARequests.SetPlayerData((p, shop) => done(p), "Guest"));
        var invited = As("carl", "Invited", () => RequestCreator.PlayInvitedBattleOnServer(1, pub));
        Assert.Equal(me, ((Dictionary<string, object>)invited["BI"])["OId"]);

        ZENVINIAHandler.SetManualEloRankingOpponent("bob");
        ZENVINIAHandler.ReportEloResult(EloWinner.Player);
        Ranking[] top = Send<Ranking[]>(done => ZENVINIARequests.GetGlobalRankings((r, mine, e) => done(r), 10, null, "week"));
        Assert.Equal(me, top[0].id);
    }

    [Fact]
    public void AvatarsAreChosenOwnedOrPromptedAndTheStoreAndVideoDoNotUnlockThem()
    {
        Start();
        var window = ScreenControl.Instance.chooseAvatarWindowControl;
        window.Show(ZENVINIAHandler.GetCategories()[0]);
        Player.Run(0.1f);
        Assert.Equal("Classic", Text("ChooseAvatar/Category"));
        Assert.True(Shown("ChooseAvatar/Avatars/List/Row1/Owned") && Shown("ChooseAvatar/Avatars/List/Row3/Locked"));
        var prompt = ZENVINIAManager.Instance.categoryView.avatarPromptPopup;
        prompt.ShowPopup(ZENVINIAHandler.GetAvatars()[2], AvatarPromptPopup.PromptVariant.Regular, AvatarPromptPopup.PromptType.CarUnavailable);
        Player.Run(0.1f);
        Assert.StartsWith("You don't own this car.", Text("AvatarPrompt/Text"));
        Play.Click("AvatarPrompt/Buy");
        Assert.False(ZENVINIAHandler.GetAvatars()[2].isAvailable);
        prompt.ShowPopup(ZENVINIAHandler.GetAvatars()[2], AvatarPromptPopup.PromptVariant.Regular, AvatarPromptPopup.PromptType.CarUnavailable);
        Play.Click("AvatarPrompt/Unlock");
        Assert.False(AvatarForVideoManager.videoWatched);
        new GameObject("Tests").AddComponent<CategoryTestScript>().gameObject.AddComponent<GUITestScript>();
        Player.Run(0.2f);
        Click("ChooseAvatar/Play", () => Application.loadedLevelName == "GamePlay");
    }

    [Fact]
    public void APlayAtThePromptIntervalShowsTheAvatarPromptWhoseFreeCarPlays()
    {
        Start();
        var window = ScreenControl.Instance.chooseAvatarWindowControl;
        var category = ZENVINIAHandler.GetCategories()[0];
        ZENVINIAStatistics.promptChallengingCounter = ZENVINIAStatistics.promptChallengingInterval - 1;
        window.Show(category);
        Play.Click("ChooseAvatar/Play");
        Assert.Equal("Your car is not the best. Do you want to buy this car or watch a video and rent it for free?", Text("AvatarPrompt/Text"));
        Play.Click("AvatarPrompt/Close");
        window.Hide();

        ZENVINIAManager.Instance.opponentAvatar = ZENVINIAHandler.GetAvatars()[2];
        ZENVINIAStatistics.promptChallengedCounter = ZENVINIAStatistics.promptChallengedInterval - 1;
        ZENVINIAStatistics.promptChallengedFreeCounter = ZENVINIAStatistics.promptChallengedFreeInterval - 1;
        window.Show(category, null, true, "bob");
        Play.Click("ChooseAvatar/Play");
        Assert.Equal("Your opponent has better car than yours. Do you want to try this car for free?", Text("AvatarPrompt/Text"));
        Click("AvatarPrompt/Accept", () => Application.loadedLevelName == "GamePlay");
    }

    [Fact]
    public void TheRewardPanelPopupAndHighscoreRowsShowTheirValues()
    {
        Start();
        int coins = Singleton<GUtility>.Me.PProgress.Coins;
        var screen = ZENVINIAManager.Instance.zenviniaScreen.transform;
        screen.Find("RewardPanel").GetComponent<RewardPanel>().Set("50", null, "200");
        Assert.Equal("50", Text("RewardPanel/Daily/Coins"));
        Assert.Equal("-", Text("RewardPanel/Weekly/Coins"));
        Assert.Equal("200", Text("RewardPanel/Monthly/Coins"));
        screen.Find("RewardPopup").GetComponent<RewardPopup>().Show(new Reward { name = "challenge", amount = 30, rank = 2, score = 500 });
        Assert.Equal("30", Text("RewardPopup/Coins"));
        Assert.Equal("2", Text("RewardPopup/Ranking/Rank"));
        Assert.Equal(coins + 30, Singleton<GUtility>.Me.PProgress.Coins);
        screen.Find("Highscores").gameObject.SetActive(true);
        var row = screen.Find("Highscores/Highscore1").GetComponent<ZENVINIAHighscorePanel>();
        row.SetHighscorePanel(0, "1", "Ann", "300", true, null, true);
        Assert.Equal("Ann 1 300", Text("Highscore1/Name") + " " + Text("Highscore1/Rank") + " " + Text("Highscore1/Score"));
        Assert.Equal(Color.yellow, row.GetComponent<Image>().color);
    }

    [Fact]
    public void ARequestTheServerDoesNotAnswerTimesOutToTheErrorDelegate()
    {
        Start();
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        string error = null;
        ZENVINIARequests.Init(ZENVINIARequests.appID, ZENVINIARequests.ampwfxCode, ZENVINIARequests.playerID, true, 0.3f);
        Client.Instance.requestQueue.Add(new ZENVINIARequest("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/api/GetUTC",
            RequestCreator.GetTimeStamp(), reply => error = "answered", message => error = message));
        Assert.True(TestServers.RunUntil(() => error != null, 60));
        silent.Stop();
        Assert.Contains("timeout", error);
    }
}
