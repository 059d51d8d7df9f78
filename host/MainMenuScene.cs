// The "MainMenu" scene: the menus' objects with their buttons, as the scene file held them.
using System.Collections.Generic;
using GarviZoTranslator;
using IxlaVel.Gaming.Engine;
using UnityEngine;
using static SceneKit;

public static class MainMenuScene
{
    // --zenvinia-demo: the ZENVINIA plugin's demo scripts, whose IMGUI buttons are clicked by their labels
    public static bool ZenviniaDemo;

    public static void Build()
    {
        var root = Obj("MainMenu");
        root.SetActive(false);

        WebServiceObjects(root);

        var main = root.AddComponent<MainMenu>();
        main.MainMenuParentObj = Obj("Menu", root);
        var menu = main.MainMenuParentObj;
        Label(Btn(menu, "Classic", "StartGame", "MainMenu", "0").gameObject, "classic");
        Label(Btn(menu, "Extreme", "StartGame", "MainMenu", "1").gameObject, "extreme");
        main.Classic = menu.transform.Find("Classic");
        main.Extreme = menu.transform.Find("Extreme");
        main.Multiplayer = Label(Btn(menu, "Multiplayer", "ShowMultiplayer", "MainMenu").gameObject, "multiplayer").gameObject;
        Label(Btn(menu, "Settings", "ShowSettingMenu", "MainMenu").gameObject, "settings");
        Label(Btn(menu, "Store", "OpenStore", "MainMenu").gameObject, "store");
        main.SoundBtn = Btn(menu, "Sound", "Sound", "MainMenu");
        main.SoundBtn.NormalState = Icon(main.SoundBtn.gameObject, "On", "(sound on)");
        main.SoundBtn.SelectedState = Icon(main.SoundBtn.gameObject, "Off", "(sound off)");
        main.FBLikeGroup = Label(Btn(menu, "Like", "CheckFBPage", "MainMenu").gameObject, "like").gameObject;
        main.FBRewardGroup = Obj("Reward", main.FBLikeGroup);
        main.FBLikeReward = Add<TextMesh>("Amount", main.FBRewardGroup);
        main.TwitterRewardGroup = Label(Btn(menu, "FollowReward", "CheckTwitterPage", "MainMenu").gameObject, "follow").gameObject;
        main.TwitterReward = Add<TextMesh>("Amount", main.TwitterRewardGroup);
        main.TwitterRewardGroup1 = Label(Btn(menu, "FollowReward1", "CheckTwitterPage", "MainMenu").gameObject, "follow").gameObject;
        main.TwitterReward1 = Add<TextMesh>("Amount", main.TwitterRewardGroup1);
        main.CoinGroup = Obj("Coins", menu);
        main.MainMenuCoins = Add<TextMesh>("Count", main.CoinGroup);

        var settings = root.AddComponent<SettingMenu>();
        settings.SettingMenuParentObj = Obj("Settings", root);
        var set = settings.SettingMenuParentObj;
        Label(Btn(set, "Close", "CloseSettingMenu", "Settings").gameObject, "close");
        Label(Btn(set, "Language", "ShowLangMenu", "Settings").gameObject, "language");
        settings.FBLogoutTex = Label(Btn(set, "Facebook", "FBChange", "Settings").gameObject, "LogIn");
        settings.RemoveAdsButton = Btn(set, "RemoveAds", "BuyPack", "Settings");
        Label(settings.RemoveAdsButton.gameObject, "removeAds");
        settings.reedemButton = Label(Btn(set, "Redeem", "Reedem", "Settings").gameObject, "redeem").gameObject;
        settings.SettingCoins = Add<TextMesh>("Coins", set);

        var lang = root.AddComponent<LangMenu>();
        settings.LangMenuIntance = lang;
        lang.LangMenuParentObj = Obj("Languages", root);
        lang.LangFlag = Add<SpriteRenderer>("Flag", set);
        foreach (var language in new[] { "English", "German", "French", "Spanish" })
            Btn(lang.LangMenuParentObj, language, "ChangeLang", "Localization").gameObject.AddComponent<TextMesh>().text = language;
        Label(Btn(lang.LangMenuParentObj, "Close", "CloseLangMenu", "Localization").gameObject, "close");

        var store = root.AddComponent<StoreMenu>();
        settings.RemoveAdsButton.Data = store.RemoveAdsID;
        StoreObjects(store, root);

        MultiplayerScene.Build(root);
        main.MenusParents = new List<GameObject> { set, lang.LangMenuParentObj, store.StoreMenuParentObj };
        if (ZenviniaDemo)
        {
            Add<GUITestScript>("GUITest", root);
            if (Object.FindObjectOfType<ZENVINIA.CategoryTestScript>() == null)
                Add<ZENVINIA.CategoryTestScript>("CategoryTest");
        }
        Open(root);
    }

    // The web service with its challenge popup, also in the "GamePlay" scene.
    public static void WebServiceObjects(GameObject root)
    {
        var web = root.AddComponent<WebService>();
        web.Server2Use = Server.AWSLive;
        web.ChRespPopup = Obj("Challenge", root);
        web.TTWantToPaly = Label(Obj("WantsToPlay", web.ChRespPopup), "wantsPlay");
        web.TTWantToPaly.textToInsert = new string[1];
        web.ChOpNameText = Add<TextMesh>("Name", web.ChRespPopup);
        web.TTBtnYes = Label(Btn(web.ChRespPopup, "Accept", "ChallangeResp", "ChallengeNotif", "Yes").gameObject, "Yes");
        web.TTBtnNo = Label(Btn(web.ChRespPopup, "Decline", "ChallangeResp", "ChallengeNotif", "No").gameObject, "No");
        web.ChRespPopup.SetActive(false);
    }

    // The store's objects, also in the "GamePlay" scene.
    public static void StoreObjects(StoreMenu store, GameObject root)
    {
        store.StoreMenuParentObj = Obj("Store", root);
        var parent = store.StoreMenuParentObj;
        Label(Btn(parent, "Close", "CloseStore", "Store").gameObject, "close");
        store.StoreCoins = Add<TextMesh>("Coins", parent);
        store.RemoveAdsButton = Btn(parent, "RemoveAds", "BuyPack", "Store", store.RemoveAdsID);
        Label(store.RemoveAdsButton.gameObject, "removeAds");
        var prices = new TextTranslator[5];
        string[] names = { "Mini", "Small", "Medium", "Big", "Huge" };
        for (int i = 0; i < 5; i++)
        {
            var pack = Btn(parent, names[i], "BuyPack", "Store", store.InappPackIDs[i]).gameObject;
            prices[i] = Label(pack, "BUY");
            Icon(pack, "Coins", "+" + store.InappPackCoins[i]);
        }
        store.inappMiniPackPrice = prices[0];
        store.inappSmallPackPrice = prices[1];
        store.inappMediumPackPrice = prices[2];
        store.inappBigPackPrice = prices[3];
        store.inappHugePackPrice = prices[4];
        parent.SetActive(false);
    }
}
