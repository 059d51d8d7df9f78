// The ZENVINIA plugin's prefabs as the host registers them: ZENVINIAInit (the handler) and NewZENVINIA (the manager,
// the client, the screen and the windows, each control with its view on its object, their texts and buttons).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using ZENVINIA;
using static SceneKit;

public static class ZenviniaObjects
{
    public static void Register()
    {
        Player.RegisterResource("ZENVINIAResources/ZENVINIAInit", Prefab("ZENVINIAInit", go => go.AddComponent<ZENVINIAHandler>()));
        Player.RegisterResource("ZENVINIAResources/NewZENVINIA", Prefab("NewZENVINIA", Build));
    }

    static void Build(GameObject root)
    {
        var manager = root.AddComponent<ZENVINIAManager>();
        manager.appID = "cell-connect";
        manager.ampwfxCode = "CC-7f3a9d";
        root.AddComponent<Client>();
        var screens = root.AddComponent<ScreenControl>();

        var screen = manager.zenviniaScreen = Add<ZENVINIAScreen>("ZENVINIAScreen", root);
        screen.background = Obj("Background", screen.gameObject);
        screen.startNewBattleButton = Press(screen.gameObject, "NewBattle", manager, "PlayWithFind", "NEW BATTLE");
        screen.startNewBattleButton.SetActive(false);
        var fb = screen.fbPromptPopup = Add<FBPromptPopup>("FacebookPrompt", screen.gameObject);
        fb.messageText = Txt(fb.gameObject, "Message");
        Press(fb.gameObject, "Login", fb, "LoginButton", "LOG IN");
        Press(fb.gameObject, "Close", fb, "CloseButton", "CLOSE");
        fb.gameObject.SetActive(false);
        RewardObjects(screen.gameObject);

        var loading = Window<LoadingWindowControl, LoadingWindowView>(root, "Loading");
        loading.Item2.messageText = Txt(loading.Item1.gameObject, "Message");

        var popup = Window<PopupWindowControl, PopupWindowView>(root, "Popup");
        popup.Item2.messageText = Txt(popup.Item1.gameObject, "Message");
        popup.Item2.positiveButtonText = Press(popup.Item1.gameObject, "OK", popup.Item1, "PositiveButton").GetComponent<Text>();
        popup.Item2.negativeButton = Press(popup.Item1.gameObject, "Cancel", popup.Item1, "NegativeButton");
        popup.Item2.negativeButtonText = popup.Item2.negativeButton.GetComponent<Text>();

        var result = Window<ResultWindowControl, ResultWindowView>(root, "Result");
        var rv = result.Item2;
        rv.playerNameText = Txt(rv.gameObject, "PlayerName");
        rv.playerResultText = Txt(rv.gameObject, "PlayerResult");
        Txt(rv.gameObject, "Versus", "VS");
        rv.opponentNameText = Txt(rv.gameObject, "OpponentName");
        rv.opponentResultText = Txt(rv.gameObject, "OpponentResult");
        rv.winnerText = Txt(rv.gameObject, "Winner");
        foreach (var b in new[] { "Rematch", "Leave", "Retry" })
            Press(rv.gameObject, b, result.Item1, b + "Button");

        var reward = Window<RewardWindowControl, RewardWindowView>(root, "Reward");
        reward.Item2.text = Txt(reward.Item1.gameObject, "Text");
        reward.Item2.amountText = Txt(reward.Item1.gameObject, "Coins");
        Press(reward.Item1.gameObject, "Close", reward.Item1, "CloseButton", "COLLECT");

        var ranking = Window<RankingWindowControl, RankingWindowView>(root, "Ranking");
        Txt(ranking.Item1.gameObject, "Title", "RANKINGS");
        ranking.Item2.rankingsList = List<ChallengeRankingPanel>(ranking.Item1.gameObject, "List", 7, Row);
        Press(ranking.Item1.gameObject, "Back", ranking.Item1, "BackButton");

        var battle = Obj("Battles", root).AddComponent<BattleWindowControl>();
        Txt(battle.gameObject, "Title", "BATTLES");
        Press(battle.gameObject, "Back", battle, "Hide");

        var main = Window<MainWindowControl, MainWindowView>(root, "Main");
        Txt(main.Item1.gameObject, "Title", "MULTIPLAYER");
        Press(main.Item1.gameObject, "Battles", main.Item1, "ShowBattlesButton");
        Press(main.Item1.gameObject, "Rankings", main.Item1, "ShowRankingButton");
        Press(main.Item1.gameObject, "Back", main.Item1, "BackButton");
        main.Item1.dependentWindows = new WindowControl[] { battle, ranking.Item1 };

        var avatar = Window<ChooseAvatarWindowControl, ChooseAvatarWindowView>(root, "ChooseAvatar");
        var av = avatar.Item2;
        av.categoryText = Txt(av.gameObject, "Category");
        av.opponentPanel = Obj("Opponent", av.gameObject);
        av.opponentNameText = Txt(av.opponentPanel, "Name");
        av.playerAvatarSubview = Add<AvatarSubview>("Avatars", av.gameObject);
        av.playerAvatarSubview.avatarsList = List<AvatarPanel>(av.playerAvatarSubview.gameObject, "List", 4, AvatarRow);
        Press(av.gameObject, "Play", avatar.Item1, "PlayButton");

        var career = Window<CareerWindowControl, CareerWindowView>(root, "Career");
        var cc = career.Item1;
        var cv = cc.regularCareerWindowView = cc.additiveCareerWindowView = career.Item2;
        cv.header = Txt(cv.gameObject, "Header");
        cc.globalTab = cc.globalTabAdditive = Tab(cv.gameObject, "Global");
        cc.countryTab = cc.countryTabAdditive = Tab(cv.gameObject, "Country");
        cc.friendsTab = cc.friendsTabAdditive = Tab(cv.gameObject, "Friends");
        cv.labels = Txt(cv.gameObject, "Labels", "RANK  NAME  SCORE").gameObject;
        cv.rankingPanel = Obj("Rankings", cv.gameObject);
        cv.carrerRankingsList = List<ChallengeRankingPanel>(cv.rankingPanel, "List", 7, Row);
        cv.versusFrame = Txt(cv.rankingPanel, "Versus", "BEAT THE PLAYER ABOVE YOU!").gameObject;
        cv.singlePanel = Obj("Single", cv.gameObject);
        foreach (var b in new[] { "Gold", "Silver", "Bronze" })
            Press(cv.singlePanel, b, cc, b + "Button");
        cv.error = Txt(cv.gameObject, "Error", "COULD NOT REACH THE CHALLENGE SERVER").gameObject;
        cv.loginPopup = Popup(cv.gameObject, "LoginPopup", "LOG IN WITH FACEBOOK TO SEE YOUR FRIENDS", "Login", cc, "LoginToFBButton");
        cv.noFriendsPopup = Popup(cv.gameObject, "NoFriendsPopup", "NONE OF YOUR FRIENDS PLAYS YET", "Invite", cc, "InviteAFriendButton");
        cv.inviteFriendsPopup = Popup(cv.gameObject, "InvitePopup", "INVITE YOUR FRIENDS", "Invite", cc, "InviteAFriendButton");
        foreach (var b in new[] { "Play", "Refresh", "Back", "SinglePlayer", "Rankings" })
            Press(cv.gameObject, b == "Rankings" ? "RankingsTab" : b, cc, b + "Button", b.ToUpper());

        var categories = manager.categoryView = Add<CategoryView>("CategoryView", root);
        var prompt = categories.avatarPromptPopup = Add<AvatarPromptPopup>("AvatarPrompt", categories.gameObject);
        prompt.popupText = Txt(prompt.gameObject, "Text");
        prompt.regularVariantBuyButtonGameObject = Press(prompt.gameObject, "Buy", prompt, "BuyButton");
        prompt.regularVariantUnlockButtonGameObject = Press(prompt.gameObject, "Unlock", prompt, "UnlockButton", "WATCH VIDEO");
        prompt.freeVariantAcceptButtonGameObject = Press(prompt.gameObject, "Accept", prompt, "AcceptButton");
        prompt.freeVariantDeclineButtonGameObject = Press(prompt.gameObject, "Decline", prompt, "DeclineButton");
        Press(prompt.gameObject, "Close", prompt, "PopupCloseButton");
        prompt.gameObject.SetActive(false);

        screens.mainWindowControl = main.Item1;
        screens.battleWindowControl = battle;
        screens.rankingWindowControl = ranking.Item1;
        screens.loadingWindowControl = loading.Item1;
        screens.careerWindowControl = cc;
        screens.resultWindowControl = result.Item1;
        screens.popupWindowControl = popup.Item1;
        screens.rewardWindowControl = reward.Item1;
        screens.chooseAvatarWindowControl = avatar.Item1;
    }

    // The reward panel, the reward popup and the highscore rows of the plugin's screen (hidden until used).
    static void RewardObjects(GameObject parent)
    {
        var panel = Add<RewardPanel>("RewardPanel", parent);
        foreach (var period in new[] { "daily", "weekly", "monthly" })
        {
            var box = Obj(char.ToUpper(period[0]) + period.Substring(1), panel.gameObject);
            Set(panel, period + "TitleText", Txt(box, "Title", period.ToUpper()));
            Set(panel, period + "AmountText", Txt(box, "Coins"));
            Set(panel, period + "Image", Add<Image>("Icon", box));
            string p = "reward" + char.ToUpper(period[0]) + period.Substring(1);
            Set(panel, p + "Panel", box.AddComponent<Image>());
            Set(panel, p + "InnerPanel", Add<Image>("Inner", box));
        }
        panel.rewardPanelGrayColor = Color.gray;
        panel.gameObject.SetActive(false);

        var popup = Add<RewardPopup>("RewardPopup", parent);
        popup.text = Txt(popup.gameObject, "Text");
        popup.amountText = Txt(popup.gameObject, "Coins");
        popup.ranking = Row(popup.gameObject, "Ranking").gameObject;
        Press(popup.gameObject, "Close", popup, "CloseButton", "COLLECT");
        popup.gameObject.SetActive(false);

        var rows = Obj("Highscores", parent);
        for (int i = 1; i <= 3; i++)
        {
            var row = Add<ZENVINIAHighscorePanel>("Highscore" + i, rows);
            row.gameObject.AddComponent<Image>();
            row.rankText = Txt(row.gameObject, "Rank");
            row.nameText = Txt(row.gameObject, "Name");
            row.highscoreText = Txt(row.gameObject, "Score");
            row.buttonImage = Add<Image>("Challenge", row.gameObject);
            row.buttonImage.gameObject.AddComponent<Button>();
            row.buttonText = row.buttonImage.gameObject.AddComponent<Text>();
            row.isMeColor = Color.yellow;
        }
        rows.SetActive(false);
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field).SetValue(target, value);
    }

    static Tuple<C, V> Window<C, V>(GameObject root, string name) where C : WindowControl where V : WindowView
    {
        var go = Obj(name, root);
        return Tuple.Create(go.AddComponent<C>(), go.AddComponent<V>());
    }

    static Text Txt(GameObject parent, string name, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    // A button of a window: clicking it calls the window's method, as the prefab's button did.
    static GameObject Press(GameObject parent, string name, Component target, string method, string label = null)
    {
        var press = Add<Button>(name, parent);
        press.onClick.AddPersistentListener(target, method);
        press.gameObject.AddComponent<Text>().text = label ?? name.ToUpper();
        return press.gameObject;
    }

    static GameObject Popup(GameObject parent, string name, string text, string button, Component target, string method)
    {
        var go = Obj(name, parent);
        Txt(go, "Text", text);
        Press(go, button, target, method);
        return go;
    }

    static CareerTab Tab(GameObject parent, string name)
    {
        var tab = Add<CareerTab>(name, parent);
        tab.selectedState = Txt(tab.gameObject, "Selected", "[" + name.ToUpper() + "]").gameObject;
        tab.unselectedState = Txt(tab.gameObject, "Unselected", name.ToUpper()).gameObject;
        return tab;
    }

    static ScrollableList List<T>(GameObject parent, string name, int rows, Func<GameObject, string, T> row) where T : IScrollableElement
    {
        var list = Add<ScrollableList>(name, parent);
        list.elementsParent = list.gameObject;
        for (int i = 1; i <= rows; i++)
            list.elements.Add(row(list.gameObject, "Row" + i));
        return list;
    }

    static ChallengeRankingPanel Row(GameObject parent, string name)
    {
        var row = Add<ChallengeRankingPanel>(name, parent);
        row.rankText = Txt(row.gameObject, "Rank");
        row.nameText = Txt(row.gameObject, "Name");
        row.scoreText = Txt(row.gameObject, "Score");
        row.timeText = Txt(row.gameObject, "Time");
        row.playerFrame = Txt(row.gameObject, "You", "(YOU)").gameObject;
        row.opponentFrame = Txt(row.gameObject, "Opponent", "(TO BEAT)").gameObject;
        row.playerFrame.SetActive(false);
        row.opponentFrame.SetActive(false);
        row.gameObject.SetActive(false);
        return row;
    }

    static AvatarPanel AvatarRow(GameObject parent, string name)
    {
        var row = Add<AvatarPanel>(name, parent);
        row.panelImage = row.gameObject.AddComponent<Image>();
        row.panelText = Txt(row.gameObject, "Name");
        row.levelIndicatorsParent = Obj("Levels", row.gameObject);
        row.levelIndicators = new Image[5];
        for (int i = 0; i < 5; i++)
            row.levelIndicators[i] = Txt(row.levelIndicatorsParent, "Level" + (i + 1), "*").gameObject.AddComponent<Image>();
        row.lockedIcon = Txt(row.gameObject, "Locked", "(LOCKED)").gameObject.AddComponent<Image>();
        row.activeUpperFrame = Txt(row.gameObject, "Owned", "(OWNED)").gameObject.AddComponent<Image>();
        row.gameObject.SetActive(false);
        return row;
    }
}
