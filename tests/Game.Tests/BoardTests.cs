using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxlaVel.Gaming.Engine;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

// The GamePlay scene as the host builds it, played through clicks from the main menu.
public class BoardTests
{
    readonly string data = Path.Combine(Path.GetTempPath(), "board-tests-" + Guid.NewGuid().ToString("N"));

    public BoardTests()
    {
        Player.Reset();
        Player.DataPath = data;
        UnityEngine.Random.InitState(7);
    }

    static GUtility G { get { return Singleton<GUtility>.Me; } }

    // A returning player (tutorial done) starts Classic from the main menu.
    static void StartClassic(bool tutorial = false)
    {
        Scenes.Start();
        G.PProgress.IsTutorial = tutorial;
        Player.Run(1);
        Click("Classic");
        Player.Run(3);
        // BoardBehaviour drops a tap that comes within 0.1 s (wall clock) of the board's creation
        System.Threading.Thread.Sleep(150);
    }

    static void Click(string name)
    {
        var go = Player.Find(name);
        Assert.True(go != null, "not found: " + name);
        Player.Click(go);
        Player.Run(0.2f);
    }

    static void Tap(int x, int y) { Click(string.Format("Hexagon [{0},{1}]/Cylinder", x, y)); }

    static void Move(int fx, int fy, int tx, int ty)
    {
        Tap(fx, fy);
        Tap(tx, ty);
        Player.Run(3);
    }

    static TileBehaviour Tile(int x, int y)
    {
        return Player.Find(string.Format("Hexagon [{0},{1}]", x, y)).GetComponentInChildren<TileBehaviour>();
    }

    static int[,] Board()
    {
        var b = new int[7, 7];
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                b[x, y] = Tile(x, y).CurrentValue;
        return b;
    }

    static int Filled() { return Board().Cast<int>().Count(v => v > 0); }

    static string Text(string name) { return Player.Find(name).GetComponent<TextMesh>().text; }

    // Puts values on the board as the game shows them, and saves it (an undo step).
    static void SetBoard(Func<int, int, int> value)
    {
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
            {
                var tb = Tile(x, y);
                int v = value(x, y);
                tb.Tile.Status = v > 0 ? Model.TileStatus.Filled : Model.TileStatus.Free;
                tb.SetText(v, false);
            }
        Singleton<BoardBehaviour>.Me.GenData2Save();
    }

    // Distinct values that never merge, on every cell but the given ones.
    static void FillAllBut(params (int, int)[] free)
    {
        SetBoard((x, y) => free.Contains((x, y)) ? 0 : 100 + x * 7 + y);
    }

    // ---- jobs ----

    [Fact]
    public void Classic_ShowsTheFirstTilesAndTheNextValues()
    {
        StartClassic();
        Assert.Equal("Game Play", GameEngine.CurrentLayer);
        Assert.InRange(Filled(), 5, 8);
        Assert.Matches(@"^(\[\d+\]){3}$", Player.Find("Menu/Next").GetComponent<exSpriteFont>().text);
        Assert.Equal("0", Text("Menu/Score"));
    }

    [Fact]
    public void Move_GoesAlongAFreePathAndNewTilesCome()
    {
        StartClassic();
        SetBoard((x, y) => x == 0 && y == 0 ? 2 : 0);
        Move(0, 0, 5, 4);
        Assert.Equal(0, Tile(0, 0).CurrentValue);
        Assert.Equal(2, Tile(5, 4).CurrentValue);
        Assert.Equal(4, Filled());
    }

    [Fact]
    public void BlockedMove_IsRefusedWithTheBlockMessage()
    {
        StartClassic();
        var walls = new[] { (3, 2), (3, 4), (2, 3), (4, 3), (2, 4), (4, 4) };
        SetBoard((x, y) => x == 0 && y == 0 ? 2 : walls.Contains((x, y)) ? 100 + x * 7 + y : 0);
        Tap(0, 0);
        Tap(3, 3);
        Assert.True(Player.Find("BlockMessage").activeInHierarchy);
        Assert.Equal("No way through!", Text("BlockMessage/Text"));
        Player.Run(3);
        Assert.Equal(2, Tile(0, 0).CurrentValue);
        Assert.Equal(0, Tile(3, 3).CurrentValue);
        Assert.Equal(7, Filled());
        Assert.Equal("Game Play", GameEngine.CurrentLayer);
    }

    [Fact]
    public void Merge_FourEqualTilesBecomeFourTimesTheValueAndScore()
    {
        StartClassic();
        var ones = new[] { (0, 0), (3, 2), (3, 4), (2, 3) };
        SetBoard((x, y) => ones.Contains((x, y)) ? 1 : 0);
        Move(0, 0, 3, 3);
        Assert.Equal(4, Tile(3, 3).CurrentValue);
        Assert.Equal(1, Filled());
        Assert.Equal("4", Text("Menu/Score"));
    }

    [Fact]
    public void Merge_ChainsMergeAgain()
    {
        StartClassic();
        var ones = new[] { (0, 0), (3, 2), (3, 4), (2, 3) };
        var fours = new[] { (4, 3), (5, 3), (5, 4) };
        SetBoard((x, y) => ones.Contains((x, y)) ? 1 : fours.Contains((x, y)) ? 4 : 0);
        Move(0, 0, 3, 3);
        Assert.Equal(16, Tile(3, 3).CurrentValue);
        Assert.Equal(1, Filled());
        Assert.Equal("20", Text("Menu/Score"));
    }

    // Fills the last free cell: the power-ups offer comes; skipping it ends the game.
    static void FillTheBoardAndSkip(int score)
    {
        G.CurPMode.Score = score;
        FillAllBut((3, 3));
        Move(3, 2, 3, 3);
        Assert.True(Player.Find("PowerUps/Screen").activeInHierarchy);
        Click("PowerUps/Screen/Skip");
        Player.Run(8);
    }

    [Fact]
    public void GameOver_ShowsScoreBestAndCoinsAndKeepsTheBest()
    {
        StartClassic();
        FillTheBoardAndSkip(50);
        Assert.Equal("Game Over", GameEngine.CurrentLayer);
        Assert.Equal("50", Text("GameOver/Score"));
        Assert.Equal("Best: 50", Text("GameOver/Best"));
        Assert.Equal("0", Text("GameOver/Earned/Coins"));

        Player.Quit();
        Player.Reset();
        Player.DataPath = data;
        StartClassic();
        Assert.Equal("50", Text("Menu/Best"));
    }

    [Fact]
    public void GameOver_ReplayStartsANewBoard()
    {
        StartClassic();
        FillTheBoardAndSkip(10);
        Click("GameOver/Replay");
        Player.Run(3);
        Assert.Equal("Game Play", GameEngine.CurrentLayer);
        Assert.Equal("0", Text("Menu/Score"));
        Assert.InRange(Filled(), 5, 8);
    }

    [Fact]
    public void Home_GoesToTheMainMenuAndClassicRestoresTheBoard()
    {
        StartClassic();
        SetBoard((x, y) => (x + y) % 5 == 0 ? 1 + x : 0);
        var before = Board();
        Click("Menu/Home");
        Player.Run(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Click("Classic");
        Player.Run(3);
        Assert.Equal(before, Board());
    }

    // A move on a board of one tile, then the Undo menu's answer; returns the board before the move.
    static int[,] AnswerUndoAfterAMove(int coins, string answer)
    {
        StartClassic();
        G.PProgress.Coins = coins;
        SetBoard((x, y) => x == 0 && y == 0 ? 2 : 0);
        var before = Board();
        Move(0, 0, 5, 4);
        Click("Menu/Undo");
        Player.Run(1);
        Click("UndoMenu/" + answer);
        Player.Run(1);
        return before;
    }

    [Fact]
    public void Undo_WithoutCoinsLeadsToTheStore()
    {
        AnswerUndoAfterAMove(0, "Yes");
        Assert.Equal("You do not have enough coins.", Text("Popup/Message"));
        Click("Popup/Yes");
        Player.Run(2);
        Assert.Equal("Store", GameEngine.CurrentLayer);
    }

    [Fact]
    public void Undo_WithCoinsRestoresThePreviousBoard()
    {
        var before = AnswerUndoAfterAMove(100, "Yes");
        Assert.Equal(before, Board());
        Assert.Equal(80, G.PProgress.Coins);
    }

    [Fact]
    public void Undo_DeclinedMidGameGoesBackToTheBoard()
    {
        AnswerUndoAfterAMove(100, "No");
        Assert.False(Player.Find("PowerUps/Screen").activeInHierarchy);
        Assert.Equal("Game Play", GameEngine.CurrentLayer);
    }

    [Fact]
    public void RemoveTilesPower_CostsCoinsAndClearsTiles()
    {
        StartClassic();
        G.PProgress.Coins = 100;
        int[] values = { 1, 2, 4 };
        SetBoard((x, y) => x % 2 == 0 && y % 2 == 0 ? values[(x + y / 2) % 3] : 0);
        int filled = Filled();
        Click("Menu/Power");
        Player.Run(1);
        Assert.Equal("Power Up", GameEngine.CurrentLayer);
        Click("PowerMenu/Yes");
        Player.Run(1);
        Assert.Equal(filled - G.CurEMode.PowerClear, Filled());
        Assert.Equal(60, G.PProgress.Coins);
    }

    [Fact]
    public void RemoveTilesPower_WithTooFewTilesAsksForSevenAtTheFirstTap()
    {
        StartClassic();
        SetBoard((x, y) => x == 0 && y < 3 ? 1 + y : 0);
        Click("Menu/Power");
        Assert.Equal("You need at least 7 tiles on the board to use this power.", Text("Popup/Message"));
    }

    [Fact]
    public void PowerHelp_ShowsOnceWhenTheBoardIsAlmostFull()
    {
        StartClassic();
        FillAllBut((3, 3), (0, 6), (1, 6), (2, 6), (3, 6), (4, 6), (5, 6), (6, 6), (6, 5), (6, 4));
        Move(3, 2, 3, 3);
        Assert.Equal("Power Help", GameEngine.CurrentLayer);
        Click("PowerHelp/OK");
        Player.Run(1);
        Assert.Equal("Game Play", GameEngine.CurrentLayer);
        Assert.True(G.CurPMode.IsPowerHelpShown);

        // another move onto a free cell from a filled neighbour: no help this time
        var free = Tile(0, 6).Tile.Status == Model.TileStatus.Free ? Tile(0, 6) : Tile(6, 4);
        var from = free.Tile.AllNeighbours.First(t => t.Status != Model.TileStatus.Free);
        Move(from.X, from.Y, free.Tile.X, free.Tile.Y);
        Assert.Equal("Game Play", GameEngine.CurrentLayer);
        Assert.False(Player.Find("PowerHelp").activeInHierarchy);
    }

    [Fact]
    public void Tutorial_AcceptsOnlyItsTargetsAndEndsInTheMainMenu()
    {
        StartClassic(tutorial: true);
        Assert.Equal(2, Tile(2, 3).CurrentValue);
        Tap(5, 5);
        Tap(2, 4);
        Assert.Equal(2, Tile(2, 3).CurrentValue);
        Assert.Equal("Tap the cell to pick it up.", Text("Message/Text"));

        int[][] taps =
        {
            new[] { 2, 3, 5, 3 }, new[] { 4, 1, 2, 4 }, new[] { 5, 1, 3, 4 }, new[] { 1, 1, 6, 6 },
            new[] { 0, 3, 4, 2 }, new[] { 3, 3 }
        };
        foreach (var t in taps)
        {
            Tap(t[0], t[1]);
            if (t.Length > 2)
                Tap(t[2], t[3]);
            Player.Run(4);
        }
        Tap(1, 6);
        Tap(5, 2);
        Player.Run(2.5f);
        Assert.Equal(32, Tile(5, 2).CurrentValue);
        Assert.True(Player.Find("TutorialEnd").activeInHierarchy);
        Player.Run(2.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.False(G.PProgress.IsTutorial);

        Player.Reset();
        Player.DataPath = data;
        Scenes.Start();
        Assert.False(G.PProgress.IsTutorial);
    }

    [Fact]
    public void Tutorial_IsAFirstTimePlayersGameWhicheverModeIsTapped()
    {
        Scenes.Start();
        Player.Run(1);
        Click("Extreme");
        Player.Run(3);
        System.Threading.Thread.Sleep(150);
        Assert.Equal(GameModes.Classic, G.CurEMode.ModeName);
        Tap(2, 3);
        Assert.Equal("Now tap a free cell to move it there.", Text("Message/Text"));
    }

    // ---- the rules the board rests on ----

    [Fact]
    public void HexNeighbours_EvenColumnsLeanDownOddColumnsUp()
    {
        var game = new Model.Game(7, 7);
        var even = game.GameBoard[2, 3].AllNeighbours.Select(t => (t.X, t.Y)).OrderBy(p => p).ToArray();
        var odd = game.GameBoard[3, 3].AllNeighbours.Select(t => (t.X, t.Y)).OrderBy(p => p).ToArray();
        Assert.Equal(new[] { (1, 2), (1, 3), (2, 2), (2, 4), (3, 2), (3, 3) }, even);
        Assert.Equal(new[] { (2, 3), (2, 4), (3, 2), (3, 4), (4, 3), (4, 4) }, odd);
    }
}
