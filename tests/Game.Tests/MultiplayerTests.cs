using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ExitGames.Client.Photon;
using GameServer;
using IxlaVel.Gaming.Engine;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

// Multiplayer through the program: the other player is a raw relay client speaking the game's events.
public class MultiplayerTests : System.IDisposable
{
    readonly Relay relay = TestServers.StartRelay();
    readonly HttpServer http = new HttpServer(0);
    readonly RelayClient peer = new RelayClient();
    readonly List<KeyValuePair<GameEvents, Hashtable>> got = new List<KeyValuePair<GameEvents, Hashtable>>();

    public MultiplayerTests()
    {
        http.Start();
        peer.EventReceived += (code, data) => { lock (got) got.Add(new KeyValuePair<GameEvents, Hashtable>((GameEvents)code, data)); };
    }

    public void Dispose()
    {
        if (Board != null) // Player.Reset sends no OnDestroy: the board's static tap listener would outlive the test
        {
            Object.Destroy(Board);
            Player.Step(0.05f);
        }
        peer.Disconnect();
        relay.Stop();
        http.Stop();
    }

    static GUtility G { get { return Singleton<GUtility>.Me; } }
    static BoardBehaviour Board { get { return Singleton<BoardBehaviour>.Me; } }

    // The program on a data folder holding these coins (tutorial done unless a first time), on the multiplayer screen.
    void Start(int coins, bool firstTime = false)
    {
        string data = Play.NewData();
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "PlayerProgress.json"), "{\"Coins\":" + coins + (firstTime ? "}" : ",\"IsTutorial\":false}"));
        Player.Reset();
        Player.DataPath = data;
        TestServers.UsePorts(relay.Port, http.Port);
        Scenes.Start();
        Player.Run(3);
        Play.Click("Multiplayer", 2);
    }

    // The program bets 100 and "Bob" joins its room: the game starts, the program's turn first.
    void Match()
    {
        Start(500);
        Play.Click("Random", 2);
        Play.Click("Bet100", 0);
        Assert.True(TestServers.RunUntil(() => G.PlayerState == PlayerStates.InRoomAs1st));
        peer.Connected += () => peer.JoinRandom(100);
        peer.Connect("127.0.0.1", relay.Port);
        Assert.True(TestServers.RunUntil(() => Got(GameEvents.AnotherPlayerID) != null));
        Send(GameEvents.AnotherPlayerID, "id", "Bob", "name", "Bob", "photourl", "");
        Assert.True(TestServers.RunUntil(() => Play.Text("Find/NameOpponent") == "Bob"));
        Assert.True(TestServers.RunUntil(() => Application.loadedLevelName == "GamePlay"));
        Assert.True(TestServers.RunUntil(Started, 20));
    }

    // The second player asks the first to start every 3 s, once the first's board is up, until the first
    // answers StartGame; then the first plays.
    int asked;
    bool Started()
    {
        if (Got(GameEvents.StartGame) == null && Object.FindObjectsOfType<TileBehaviour>().Length > 0 && asked++ % 60 == 0)
            Send(GameEvents.StartGame);
        return MyTurn();
    }

    // The other's board is full: the game is over for both
    void EndTheGame()
    {
        Send(GameEvents.GameOver, "reason", "1");
        Assert.True(TestServers.RunUntil(() => GameEngine.CurrentLayer == "Game Over", 10));
    }

    static bool MyTurn()
    {
        return Board.IsTurn && Play.Text("TurnMine/TimerText") != "";
    }

    void Send(GameEvents code, params string[] pairs)
    {
        var data = new Hashtable { { "sender", "Bob" } };
        for (int i = 0; i < pairs.Length; i += 2)
            data[pairs[i]] = pairs[i + 1];
        peer.Send((byte)code, data);
    }

    Hashtable Got(GameEvents code)
    {
        lock (got)
            return got.FindLast(e => e.Key == code).Value;
    }

    // Taps one of the board's tiles, then a free cell beside it (the board takes a second tap 0.1 s after the first).
    static void Move()
    {
        TileBehaviour from = null, to = null;
        Assert.True(TestServers.RunUntil(() =>
        {
            var tiles = Object.FindObjectsOfType<TileBehaviour>();
            from = System.Array.Find(tiles, t => t.Tile != null && t.Tile.Status != Model.TileStatus.Free && t.Tile.EmptyNeighbours.Any());
            to = from == null ? null : System.Array.Find(tiles, t => from.Tile.EmptyNeighbours.Contains(t.Tile));
            return to != null;
        }));
        Player.Click(from.gameObject);
        Thread.Sleep(150);
        Player.Click(to.gameObject);
        Player.Run(2);
    }

    // Every cell's value, in the order of the cells' names.
    static string Tiles()
    {
        var cells = new List<string>();
        foreach (var t in Object.FindObjectsOfType<TileBehaviour>())
            cells.Add(t.transform.parent.name + "=" + t.CurrentValue);
        cells.Sort();
        return string.Join(",", cells);
    }

    [Fact]
    public void ARandomMatchStartsAMultiplayerGameWithBothBetsPaid()
    {
        Match();
        Assert.True(G.CurEMode.IsMultiplyer);
        Assert.Equal(400, G.PProgress.Coins);
        Assert.Equal("Bob", Singleton<PhotonClient>.Me.APlayerName);
        Assert.Equal("Bob", Play.Text("MPMenu/NameUser2nd"));
        Assert.NotNull(Got(GameEvents.StartGame));
    }

    [Fact]
    public void AMoveIsSentToTheOtherAndTheTurnPassesWhenTheTimeRunsOut()
    {
        Match();
        Move();
        Assert.True(TestServers.RunUntil(() => got.FindAll(e => e.Key == GameEvents.ClickOnTile).Count == 2));
        Assert.True(TestServers.RunUntil(() => Got(GameEvents.TurnChange) != null && !Board.IsTurn, 20));
        Assert.Equal("true", Got(GameEvents.TurnChange)["turn"]);
        Send(GameEvents.TurnChange, "ack", "0");
        Assert.True(TestServers.RunUntil(() => Play.Text("TurnUser2nd/TimerText") != ""));
    }

    [Fact]
    public void AtGameOverTheWinnerGetsTwiceTheBet()
    {
        Match();
        Board.MyScore = 30;
        Send(GameEvents.GameOver, "reason", "1");
        Assert.True(TestServers.RunUntil(() => G.PProgress.Coins == 600, 10));
        Assert.Equal("You win!", Play.Text("Status/Text"));
        Assert.Equal(1, G.PProgress.MPWins);
        Assert.Equal(30, G.PProgress.MultiplayerPoints);
    }

    [Fact]
    public void AnAcceptedRematchChargesTheBetAgainAndStartsANewGame()
    {
        Match();
        Board.MyScore = 0; // a lost game (spawned tiles may have merged for the program): no payout
        Board.OpScore = 30;
        EndTheGame();
        Send(GameEvents.ReMatch, "ask", "");
        Assert.True(TestServers.RunUntil(() => GameEngine.CurrentLayer == "MPReplayRequest"));
        var old = Board; // the new scene may come before the answer reaches the other
        Play.Click("RematchAsked/Accept", 0);
        Assert.True(TestServers.RunUntil(() => Got(GameEvents.ReMatch) != null));
        Assert.Equal("yes", Got(GameEvents.ReMatch)["response"]);
        Assert.True(TestServers.RunUntil(() => G.PProgress.Coins == 300 && Board != old && Board != null, 20));
    }

    [Fact]
    public void ADeclinedRematchTellsTheAsker()
    {
        Match();
        EndTheGame();
        Play.Click("Rematch", 0);
        Assert.True(TestServers.RunUntil(() => Got(GameEvents.ReMatch) != null));
        Send(GameEvents.ReMatch, "response", "no");
        Assert.True(TestServers.RunUntil(() => Player.Find("RematchGone").transform.localPosition.x == 0f));
    }

    [Fact]
    public void PausingWhileTheOtherIsPausedTellsTheOtherAndLosesNothing()
    {
        Match();
        Send(GameEvents.PauseGame);
        Assert.True(TestServers.RunUntil(() => Board.IsPausedByMP));
        Player.Pause(true);
        Assert.True(TestServers.RunUntil(() => Got(GameEvents.PauseGame) != null));
        Player.Pause(false);
        Assert.True(TestServers.RunUntil(() => Got(GameEvents.UnPauseGame) != null));
        Assert.Equal(GamePlayState.Gameplay, G.GameStatus);
    }

    [Fact]
    public void WhenTheOtherLeavesTheGameIsWon()
    {
        Match();
        Send(GameEvents.GameOver, "reason", "2");
        peer.Disconnect();
        Assert.True(TestServers.RunUntil(() => G.PProgress.Coins == 600, 10));
        Assert.Equal("Your opponent left the game.", Play.Text("Status/Reason"));
        Assert.Equal(1, G.PProgress.MPWins);
    }

    [Fact]
    public void BothGoingHomeAtGameOverLeaveTheMainMenuAsItIs()
    {
        Match();
        EndTheGame();
        Play.Click("GameOver/Home", 0);
        Player.Step(0.05f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        peer.Disconnect();
        Thread.Sleep(300); // the other's leave comes before the main menu's first frame
        Player.Run(4);
        Assert.Equal("MainMenu", GameEngine.CurrentLayer);
        Assert.Equal("Bob", Singleton<PhotonClient>.Me.APlayerName); // no bot match was set up
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WithNoOpponentABotGameStartsAndTheBotPlays(bool oneTiming)
    {
        Start(500);
        Play.Click("Random", 2);
        Play.Click("Bet50", 0);
        Assert.True(TestServers.RunUntil(() => Application.loadedLevelName == "GamePlay" && MyTurn(), 30));
        Assert.True(G.IsBotPlay);
        Assert.Equal(450, G.PProgress.Coins);
        if (oneTiming)
            G.BotTypes[0].Timing.RemoveRange(1, G.BotTypes[0].Timing.Count - 1);
        Assert.True(TestServers.RunUntil(() => Board.IsBotTurn, 30));
        string before = Tiles();
        Assert.True(TestServers.RunUntil(() => Tiles() != before, 30)); // the bot moves, the player does nothing
    }

    [Fact]
    public void AFirstTimePlayersMoveInABotGameIsMade()
    {
        Start(500, true);
        Play.Click("Random", 2);
        Play.Click("Bet50", 0);
        Assert.True(TestServers.RunUntil(() => Application.loadedLevelName == "GamePlay" && MyTurn(), 30));
        string before = Tiles();
        Move();
        Assert.NotEqual(before, Tiles());
    }

    [Fact]
    public void ABetAboveTheCoinsOffersTheStore()
    {
        Start(60);
        Play.Click("Random", 2);
        Play.Click("Bet100");
        Assert.Equal("You do not have enough coins.", Play.Text("Popup/Message"));
        Play.Click("Popup/Yes");
        Assert.Equal("Store", GameEngine.CurrentLayer);
        Play.Click("Store/Close", 2);
        Assert.Equal("BetScreen", GameEngine.CurrentLayer);
    }

    [Fact]
    public void ACancelledSearchGoesBackToTheMultiplayerScreen()
    {
        Start(500);
        Play.Click("Random", 2);
        Play.Click("Bet100", 3);
        Assert.Equal("RandomMatch", GameEngine.CurrentLayer);
        Play.Click("Find/Cancel", 2);
        Assert.Equal("Multiplayer", GameEngine.CurrentLayer);
        Assert.Equal(500, G.PProgress.Coins);
        Assert.Equal(PlayerStates.Disconnected, Singleton<PhotonClient>.Me.Manager.State);
    }

    [Fact]
    public void EventsFromAStrangerOrTheWrongSenderAreDropped()
    {
        Match();
        var before = Play.Text("MPMenu/ScoreUser2nd");
        peer.Send((byte)GameEvents.GameOver, new Hashtable { { "reason", "1" } });
        peer.Send((byte)GameEvents.GameOver, new Hashtable { { "sender", "Eve" }, { "reason", "2" } });
        peer.Send((byte)GameEvents.GameOver, new Hashtable { { "sender", G.PProgress.MyFBInfo.ID }, { "reason", "2" } });
        Player.Run(2);
        Assert.Equal(GamePlayState.Gameplay, G.GameStatus);
        Assert.Equal(before, Play.Text("MPMenu/ScoreUser2nd"));
    }

    [Fact]
    public void WhenTheOthersConnectionDropsTheGameIsWon()
    {
        Match();
        peer.Disconnect();
        Assert.True(TestServers.RunUntil(() => G.PProgress.Coins == 600, 10));
        Assert.Equal("You win!", Play.Text("Status/Text"));
    }
}
