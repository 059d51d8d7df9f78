// The MainMenu scene's multiplayer part: MultiplayerMenu with its screens, the friend row and the pictures.
using System.Collections.Generic;
using GarviZoTranslator;
using UnityEngine;
using static SceneKit;

public static class MultiplayerScene
{
    static readonly int[] Bets = { 50, 100, 500, 1000 };

    public static void Build(GameObject root)
    {
        var owner = Obj("MP", root);
        owner.AddComponent<AudioSource>();
        var mp = owner.AddComponent<MultiplayerMenu>();
        mp.UserFindLoop = new AudioClip("find-loop", 2);
        mp.UserFindLoopEnd = new AudioClip("find-end", 1);
        mp.BetReceived = new AudioClip("bet", 1);

        // the selection: random opponent, friends, back to the main menu
        var sele = mp.MPSeleParent = Obj("Select", owner);
        mp.PlayerOnLineCountTT = Label(Obj("Online", sele), "playersOnline");
        mp.PlayerOnLineCountTT.textToInsert = new string[1];
        mp.PlayerOnLineCount = mp.PlayerOnLineCountTT.GetComponent<TextMesh>();
        mp.RandButton = Btn(sele, "Random", "RandomBet", "Multiplayer");
        Label(mp.RandButton.gameObject, "randomOpponent");
        mp.FBButton = Btn(sele, "Friends", "CheckFB", "Multiplayer");
        Label(mp.FBButton.gameObject, "playWithFriends");
        mp.BackButton = Btn(sele, "Back", "CloseMultiplayer", "Multiplayer");
        Label(mp.BackButton.gameObject, "back");
        mp.MPSelePunchInOut = Children(sele);
        sele.SetActive(false);

        // the bet screen: one button a bet, the coins (a tap opens the store) and back
        var bet = mp.MPBetParent = Obj("Bet", owner);
        Label(Obj("Title", bet), "placeYourBet");
        foreach (int amount in Bets)
            Btn(bet, "Bet" + amount, "BetWith", "BetScreen", amount.ToString()).gameObject.AddComponent<TextMesh>().text = amount.ToString();
        Label(Btn(bet, "Back", "CloseBetScreen", "BetScreen").gameObject, "back");
        mp.CoinGroup = Obj("Coins", bet);
        mp.MPCoinsButton = Btn(mp.CoinGroup, "Count", "OpenStore", "BetScreen");
        mp.MPCoins = mp.MPCoinsButton.gameObject.AddComponent<TextMesh>();
        mp.BetPunchInOut = Children(bet);
        mp.MainPunchInOut = new List<GameObject> { mp.CoinGroup };
        bet.SetActive(false);

        // the search: both players' pictures, names and bets, the pot, the spinner and the fun-liners
        var find = mp.MPFindParent = Obj("Find", owner);
        mp.FindUFTTrans = Label(Obj("Title", find), "findingOpponent");
        mp.TitleTextUF = mp.FindUFTTrans.GetComponent<TextMesh>();
        mp.CurMPPoints = Add<TextMesh>("Points", find);
        mp.UserMe = Picture(find, "UserMe");
        mp.NameMe = Add<TextMesh>("NameMe", find);
        mp.BetMeGrp = Obj("BetMe", find);
        mp.BetMe = Add<TextMesh>("Amount", mp.BetMeGrp);
        mp.UserOpponent = Picture(find, "UserOpponent");
        mp.NameOpponent = Add<TextMesh>("NameOpponent", find);
        mp.BetOpponentGrp = Obj("BetOpponent", find);
        mp.BetOpponent = Add<TextMesh>("Amount", mp.BetOpponentGrp);
        mp.CenterCoinGroup = Obj("Pot", find);
        mp.WinValueGrp = Obj("WinValue", mp.CenterCoinGroup);
        mp.MPWinValue = Add<TextMesh>("Amount", mp.WinValueGrp);
        mp.VSObject = Label(Obj("VS", find), "vs").gameObject;
        mp.UFind = Add<SpriteRenderer>("Spinner", find).gameObject.AddComponent<SpriteAnimation>();
        mp.FunlinerText = Add<TextMesh>("FunLiner", find);
        mp.PFindBackButton = Btn(find, "Cancel", "CloseFindPlayer", "RandomMatch");
        Label(mp.PFindBackButton.gameObject, "back");
        mp.RandomPunchInOut = Children(find);
        find.SetActive(false);

        // the friend list: the player, one row a friend in the scroller, invite, log out and back
        var friends = mp.MPFBListParent = Obj("Friends", owner);
        mp.MyFBImgDetail = Row(Obj("Me", friends));
        mp.Scrol = Add<Scroller>("List", friends);
        mp.FriendPH = mp.Scrol.transform;
        mp.FriendStartPos = 1.5f;
        mp.FriendDist = 1.2f;
        mp.FriendPrefab = Prefab("Friend", go =>
        {
            var row = Row(go);
            row.BTN = Btn(go, "Challenge", "SendChallange", "FBFriends");
            row.BTN.ExtraGameObject = go;
            row.ChallTextTT = Label(row.BTN.gameObject, "challenge");
        });
        mp.MessageGroup = Obj("Message", friends);
        mp.FBListMessage = Label(Obj("Text", mp.MessageGroup), "getFBList");
        mp.Message = mp.FBListMessage.GetComponent<TextMesh>();
        Label(Btn(friends, "Invite", "FBInvites", "FBFriends").gameObject, "inviteFriends");
        Label(Btn(friends, "Logout", "FBLogout", "FBFriends").gameObject, "LogOut");
        Label(Btn(friends, "Back", "CloseFBFrends", "FBFriends").gameObject, "back");
        mp.FBPunchInOut = Children(friends);
        friends.SetActive(false);
    }

    // The GamePlay scene's multiplayer parts: on the game over screen, the players' names, scores and prize, the result, the rematch button and its three notes
    // (asked, sent, not available), which slide in from x = 20. GamePlayScene.Build calls it before Open(root).
    public static void AddMultiplayerParts(GameObject root)
    {
        var menu = root.GetComponentInChildren<GameOverMenu>(true);
        var mp = menu.GRMultiplayer;
        menu.GameResultTT = Label(menu.GameResult, "winner");
        menu.GameResultTM = menu.GameResult.GetComponent<TextMesh>();
        menu.MeNameScoreGrp = Obj("Me", mp);
        menu.MeName = Add<TextMesh>("Name", menu.MeNameScoreGrp);
        menu.MeScore = Add<TextMesh>("Score", menu.MeNameScoreGrp);
        menu.MeWinValueGrp = Obj("Prize", menu.MeNameScoreGrp);
        menu.MeWinValue = Add<TextMesh>("Amount", menu.MeWinValueGrp);
        menu.OpNameScoreGrp = Obj("Opponent", mp);
        menu.OpName = Add<TextMesh>("Name", menu.OpNameScoreGrp);
        menu.OpScore = Add<TextMesh>("Score", menu.OpNameScoreGrp);
        menu.OpWinValueGrp = Obj("Prize", menu.OpNameScoreGrp);
        menu.OpWinValue = Add<TextMesh>("Amount", menu.OpWinValueGrp);
        menu.RewardCoinGroup = Obj("Pot", mp);
        menu.CoinAwardText = Add<TextMesh>("Amount", menu.RewardCoinGroup);
        menu.RestartButton = Btn(mp, "Rematch", "AskForRematch", "Game Over");
        Label(menu.RestartButton.gameObject, "rematch");
        menu.PPReqRecTT = Note(mp, "RematchAsked", "rematchRequestReceived", out menu.PPReqRec);
        Label(Btn(menu.PPReqRec, "Accept", "SendRemetchResoponse", "MPReplayRequest", "Yes").gameObject, "Yes");
        Label(Btn(menu.PPReqRec, "Decline", "SendRemetchResoponse", "MPReplayRequest", "No").gameObject, "No");
        menu.PPReqSentTT = Note(mp, "RematchSent", "rematchRequestSent", out menu.PPReqSent);
        menu.PPReqNATT = Note(mp, "RematchGone", "rematchNotAvailable", out menu.PPReqNA);
    }

    static TextTranslator Note(GameObject parent, string name, string key, out GameObject note)
    {
        note = Obj(name, parent);
        note.transform.localPosition = new Vector3(20f, 0f, 0f);
        return Label(Obj("Text", note), key);
    }

    // A player's picture: MPUserFind reads the material of the renderer beside it.
    public static MPUserFind Picture(GameObject parent, string name)
    {
        var go = Obj(name, parent);
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = name };
        return go.AddComponent<MPUserFind>();
    }

    static FBFriendSetup Row(GameObject go)
    {
        var row = go.AddComponent<FBFriendSetup>();
        row.FBName = Add<TextMesh>("Name", go);
        row.ProfilePic = Add<MeshRenderer>("Picture", go);
        return row;
    }

    static List<GameObject> Children(GameObject parent)
    {
        var list = new List<GameObject>();
        foreach (Transform child in parent.transform)
            list.Add(child.gameObject);
        return list;
    }
}
