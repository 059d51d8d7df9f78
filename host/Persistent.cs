// The managers that the game's first scene held and kept across scenes, built once at the start.
using System.Collections.Generic;
using IxlaVel.Gaming.Engine;
using UnityEngine;
using static SceneKit;

public static class Persistent
{
    public static void Build()
    {
        var root = Obj("Managers");
        root.SetActive(false);
        Object.DontDestroyOnLoad(root);

        var g = root.AddComponent<GUtility>();
        g.PColors = new[] { Color.white, new Color(0.9f, 0.25f, 0.2f), new Color(0.2f, 0.45f, 0.9f) };
        g.PShadowColors = new[] { Color.gray, new Color(0.5f, 0.1f, 0.1f), new Color(0.1f, 0.2f, 0.5f) };
        g.FunlinersData = new List<string> { "Looking for a {0}worthy{1} opponent", "Warming up the {0}hexagons{1}", "Shuffling the {0}cells{1}" };

        g.CustPopup = Obj("Popup", root);
        g.CustTitleTT = Translated("Title", g.CustPopup);
        g.CustMessageTT = Translated("Message", g.CustPopup);
        g.CustMessage2TT = Translated("Message2", g.CustPopup);
        g.CustOKButton = Btn(g.CustPopup, "OK", "CustPopupClicked", "Custom Popup", "OK");
        g.CustYesButton = Btn(g.CustPopup, "Yes", "CustPopupClicked", "Custom Popup", "Yes");
        g.CustNoButton = Btn(g.CustPopup, "No", "CustPopupClicked", "Custom Popup", "No");
        foreach (var button in new[] { g.CustOKButton, g.CustYesButton, g.CustNoButton })
            Label(button.gameObject, button.Data);
        g.CustPopup.SetActive(false);

        g.MMesPopup = Obj("FriendMessage", root);
        g.MMesTT = Translated("Text", g.MMesPopup);
        g.MMesCloseButton = Btn(g.MMesPopup, "CloseMessage", "HideMMes", "MMes");
        Label(g.MMesCloseButton.gameObject, "close");
        g.MMesPopup.SetActive(false);

        g.LoadingIcon = Obj("Loading", root);
        g.LoadingIcon.AddComponent<RotateScript>().speed = 360;
        g.LoadingIcon.SetActive(false);
        g.TopNotification = Obj("TopNotification", root);
        g.TopNotification.SetActive(false);
        // the copy of a cell that flies along a move: a value and a trail
        g.MoveObj = Prefab("MoveObj", go => { Add<TextMesh>("Value", go); Add<TrailRenderer>("Trail", go); });
        Object.DontDestroyOnLoad(g.MoveObj);

        root.AddComponent<PhotonClient>();
        root.AddComponent<FBService>();
        root.AddComponent<BGSound>().BGClips = new AudioClip[4];
        root.AddComponent<SFX>().SFXClips = new AudioClip[12];
        root.AddComponent<RemoteNotiManager>();
        root.AddComponent<BackButtonManager>();
        root.AddComponent<ShareManager>();
        root.AddComponent<AchievementManager>().Achievements = new List<Achievement>
        {
            new Achievement(0, "CellTrap_Achievement_HexMaster", 1, "CellTrap_Achievement_HexMaster", "achievement_hexmaster", "Hex Master"),
            new Achievement(1, "CellTrap_Achievement_Addicted", 2, "CellTrap_Achievement_Addicted", "achievement_addicted", "Addicted"),
            new Achievement(2, "CellTrap_Achievement_Hexaminator", 3, "CellTrap_Achievement_Hexaminator", "achievement_hexaminator", "Hexaminator"),
            new Achievement(3, "CellTrap_Achievement_Sweet", 4, "CellTrap_Achievement_Sweet", "achievement_sweet", "Sweet"),
            new Achievement(4, "CellTrap_Achievement_MultiHexWin", 5, "CellTrap_Achievement_MultiHexWin", "achievement_multihexwin", "Multi Hex Win"),
            new Achievement { AType = AchievementType.Combination, Mode = GameModes.Classic, AchiValue = 256, PrefKey = "combination256", IOSID = "CellTrap_Achievement_256", Message = "256!" }
        };
        Open(root);
    }
}
