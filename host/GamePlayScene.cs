// The "GamePlay" scene: the board, its menus and the hex tile prefab, as the scene file held them.
// Popups hold their own texts (inactive until the board opens them); what a single-player game never
// reads is left to SceneKit's blank placeholders.
using GarviZoTranslator;
using UnityEngine;
using static SceneKit;
using GameButton = IxlaVel.Gaming.Engine.Button;

public static class GamePlayScene
{
    const string Play = "Game Play";

    public static void Build()
    {
        var root = Obj("GamePlay");
        root.SetActive(false);

        MainMenuScene.WebServiceObjects(root);

        // the board's camera sits in a rig that Awake moves to the mode's CamPosi; HUDCam shows effects in front
        var rig = Obj("CamRig", root);
        var gpCam = Add<Camera>("GPCam", rig);
        gpCam.orthographic = true;
        gpCam.cullingMask = ~(1 << 5);
        var hudCam = Add<Camera>("HUDCam", root);
        hudCam.orthographic = true;
        hudCam.cullingMask = 1 << 5;

        var boardObj = Obj("Board", root);
        boardObj.AddComponent<AudioSource>();
        var board = boardObj.AddComponent<BoardBehaviour>();
        board.GPCam = gpCam;
        board.HUDCam = hudCam;
        board.ShakeCams = new[] { rig.AddComponent<ShakeObject>(), hudCam.gameObject.AddComponent<ShakeObject>() };
        board.Parrent = Obj("Cells", root).transform;
        board.Tile = TilePrefab();
        board.TutHand = Obj("TutHand", root);
        board.TutHand.SetActive(false);

        board.BlockMsgTopParGObj = Obj("BlockTop", root);
        board.BlockMsgTopParGObj.SetActive(false);
        board.BlockMsgBottomParGObj = Obj("BlockMessage", root);
        board.BlockMsgBottomTT = Label(Obj("Text", board.BlockMsgBottomParGObj), "blockedMove");
        board.BlockMsgBottom = board.BlockMsgBottomTT.GetComponent<TextMesh>();
        board.BlockMsgBottomParGObj.SetActive(false);

        // the centre message (tutorial steps, multiplayer turns)
        board.MPMessages = Obj("Message", root);
        board.MPMesCenterTT = Label(Obj("Text", board.MPMessages), "");
        board.MPMesCenter = board.MPMesCenterTT.GetComponent<TextMesh>();

        // the status window (multiplayer result and reason), moved in from the side
        board.MPStausWindow = Obj("Status", root);
        board.MPStatusTextTT = Text(board.MPStausWindow, "Text", "", out board.MPStatusText);
        board.MPReasonTextTT = Text(board.MPStausWindow, "Reason", "", out board.MPReasonText);

        var menus = Obj("Menus", root);
        var options = menus.AddComponent<MenuOptions>();
        var menu = options.RegularMenu = Obj("Menu", menus);
        options.Score = Add<TextMesh>("Score", menu);
        options.BestScore = Add<TextMesh>("Best", menu);
        board.NextVals = Add<exSpriteFont>("Next", menu);
        board.UndoButtonObj = Btn(menu, "Undo", "UseUndo", Play);
        Label(board.UndoButtonObj.gameObject, "undo");
        Btn(menu, "NoUndo", "NoUndo", Play);
        board.PowerIcon = Label(Btn(menu, "Power", "UserPower", Play).gameObject, "removeTiles").gameObject;
        Label(Btn(menu, "Store", "OpenStore", Play).gameObject, "store");
        Label(Btn(menu, "Home", "GoToHome", Play).gameObject, "home");
        menu.SetActive(false);

        // multiplayer: the players' turn indicators, names and scores
        var mp = options.MPMenu = Obj("MPMenu", menus);
        board.TurnMine = Add<PowerManager>("TurnMine", mp);
        board.TurnMine.PlayerImage = MultiplayerScene.Picture(board.TurnMine.gameObject, "Picture");
        board.TurnUser2nd = Add<PowerManager>("TurnUser2nd", mp);
        board.TurnUser2nd.PlayerImage = MultiplayerScene.Picture(board.TurnUser2nd.gameObject, "Picture");
        board.ScoreMine = Add<TextMesh>("ScoreMine", mp);
        board.ScoreUser2nd = Add<TextMesh>("ScoreUser2nd", mp);
        board.NameMine = Add<TextMesh>("NameMine", mp);
        board.NameUser2nd = Add<TextMesh>("NameUser2nd", mp);

        options.TutorialText = Obj("Tutorial", menus);
        options.GPTutoTextBotTT = Label(Obj("Text", options.TutorialText), "tutorial");
        options.GPTutoTextBot = options.GPTutoTextBotTT.GetComponent<TextMesh>();
        options.TutorialText.SetActive(false);

        var tutEnd = options.TutorialEndMenu = Obj("TutorialEnd", menus);
        board.TutoEndTitleTT = Text(tutEnd, "Title", "tutorialEndTitle", out board.TutoEndTitle);
        board.TutoEndMsgTT = Text(tutEnd, "Message", "tutorialEndMsg", out board.TutoEndMsg);
        Label(Btn(tutEnd, "Continue", "CompleteTutorial", "Start New Game").gameObject, "OK");
        tutEnd.SetActive(false);

        var undo = options.UndoConfMenu = Obj("UndoMenu", menus);
        board.PowerUndoTitleTT = Text(undo, "Title", "undoTitle", out board.PowerUndoTitle);
        board.PowerUndoMsgTT = Text(undo, "Message", "undoMsg", out board.PowerUndoMsg);
        board.UndoCost = Add<TextMesh>("Cost", undo);
        board.UndoPowerCoinB = Add<TextMesh>("Coins", undo);
        board.PowerUndoYesBtnTT = Choice(undo, "Yes", "UndoButton", "Undo Menu", out board.PowerUndoYesBtn);
        board.PowerUndoNoBtnTT = Choice(undo, "No", "UndoButton", "Undo Menu", out board.PowerUndoNoBtn);
        undo.SetActive(false);

        var power = options.PowerConfMenu = Obj("PowerMenu", menus);
        board.PowerRemoveTitleTT = Text(power, "Title", "removeTilesTitle", out board.PowerRemoveTitle);
        board.PowerRemoveMsgTT = Text(power, "Message", "removeTilesMsg", out board.PowerRemoveMsg);
        board.PowerCost = Add<TextMesh>("Cost", power);
        board.RemovePowerCoinB = Add<TextMesh>("Coins", power);
        board.PowerRemoveYesBtnTT = Choice(power, "Yes", "PowerUp", "Power Up", out board.PowerRemoveYesBtn);
        board.PowerRemoveNoBtnTT = Choice(power, "No", "PowerUp", "Power Up", out board.PowerRemoveNoBtn);
        power.SetActive(false);

        var help = options.PowerHelpScreen = Obj("PowerHelp", menus);
        board.PowerHelpTitleTT = Text(help, "Title", "powerHelpTitle", out board.PowerHelpTitle);
        board.PowerHelpMsgTT = Text(help, "Message", "powerHelpMsg", out board.PowerHelpMsg);
        board.PowerHelpOKBtnTT = Label(Btn(help, "OK", "PowerHelp", "Power Help").gameObject, "OK");
        board.PowerHelpOKBtn = board.PowerHelpOKBtnTT.GetComponent<TextMesh>();
        help.SetActive(false);

        // the offer when the board is full: undo, remove tiles, or give up (the game is over)
        var offer = Obj("PowerUps", root).AddComponent<ScreenPowerUps>();
        offer.Screen = Obj("Screen", offer.gameObject);
        Label(Btn(offer.Screen, "Undo", "UseUndo", Play).gameObject, "undo");
        Label(Btn(offer.Screen, "Power", "UserPower", Play).gameObject, "removeTiles");
        Label(Btn(offer.Screen, "Skip", "SkipPowerUps", Play).gameObject, "gameOver");
        offer.Screen.SetActive(false);

        GameOver(Obj("GameOverMenu", root));

        var store = Obj("StoreMenu", root).AddComponent<StoreMenu>();
        MainMenuScene.StoreObjects(store, store.gameObject);

        MultiplayerScene.AddMultiplayerParts(root);
        Open(root);
    }

    static void GameOver(GameObject owner)
    {
        owner.AddComponent<AudioSource>();
        var menu = owner.AddComponent<GameOverMenu>();
        var over = menu.GameOverParentObj = Obj("GameOver", owner);
        menu.SPGameOverTitleTT = Label(Obj("Title", over), "Score");
        menu.Score = Add<TextMesh>("Score", over);
        menu.HighscoreTT = Text(over, "Best", "bestScore", out menu.HighscoreTM);
        menu.HighscoreTT.textToInsert = new string[1];
        menu.BestScore = menu.HighscoreTM;
        menu.SPEarnCoinGroup = Obj("Earned", over);
        menu.EarnedCoinTT = Label(Obj("Label", menu.SPEarnCoinGroup), "coinsEarned");
        menu.EarnedCoinTM = Add<TextMesh>("Coins", menu.SPEarnCoinGroup);
        menu.Coins = Add<TextMesh>("Coins", over);
        menu.GRRegular = Label(Btn(over, "Replay", "ReplyGame", "Game Over").gameObject, "replay").gameObject;
        Label(Btn(over, "Home", "GoToHome", "Game Over").gameObject, "home");
        Label(Btn(over, "Store", "OpenStore", "Game Over").gameObject, "store");
        menu.ShareScoreTT = Label(Btn(over, "Share", "ShareScoreButton", "Game Over").gameObject, "share");
        Label(Btn(over, "Like", "CheckFBPage", "Game Over").gameObject, "like");

        // the multiplayer result (the single-player group is the Replay button)
        var mp = menu.GRMultiplayer = Obj("Multiplayer", over);
        menu.MWon = Add<TextMesh>("Won", mp);
        menu.MLost = Add<TextMesh>("Lost", mp);
        menu.MPPointsCurrent = Add<TextMesh>("Points", mp);
        menu.CurscoreTM = Add<TextMesh>("Score", mp);
        menu.GameResult = Obj("Result", mp);
        menu.MeImage = MultiplayerScene.Picture(mp, "MyPicture");
        menu.OpImage = MultiplayerScene.Picture(mp, "OpponentPicture");
        mp.SetActive(false);
        over.SetActive(false);
    }

    // The hex cell: a root "Hexagon" with the "Cylinder" child that carries TileBehaviour, its value and sprites.
    static GameObject TilePrefab()
    {
        return Prefab("Hexagon", hex =>
        {
            var cylinder = Obj("Cylinder", hex);
            var tile = cylinder.AddComponent<TileBehaviour>();
            tile.emptyCell = Add<SpriteRenderer>("Empty", cylinder);
            tile.shadowCellBorder = Add<SpriteRenderer>("Shadow", cylinder);
            tile.cell = Add<SpriteRenderer>("Cell", cylinder);
            tile.TextM = Add<TextMesh>("Value", cylinder);
        });
    }

    // A player's picture: MPUserFind reads the material of the renderer beside it.
    static TextTranslator Text(GameObject parent, string name, string key, out TextMesh text)
    {
        var tt = Label(Obj(name, parent), key);
        text = tt.GetComponent<TextMesh>();
        return tt;
    }

    static TextTranslator Choice(GameObject parent, string answer, string notification, string layer, out TextMesh text)
    {
        var tt = Label(Btn(parent, answer, notification, layer, answer.ToLower()).gameObject, answer);
        text = tt.GetComponent<TextMesh>();
        return tt;
    }
}
