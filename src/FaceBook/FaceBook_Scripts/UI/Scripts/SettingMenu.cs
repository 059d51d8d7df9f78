/*
 * Drives the settings screen. Awake registers this component with NotificationCentre for
 * notifications whose names match its methods, and OnEnable and OnDisable attach and detach the
 * Facebook login and logout events. ShowSettingMenu hides the main menu when needed, fades a tint,
 * refreshes the translated texts and the login and remove-ads state, then punches the panel in.
 * GameEngine.CurrentLayer stays "Wait" for the whole transition. HideSettingMenu reverses the
 * animation, and CloseSettingMenu wraps it and brings the main menu back.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxlaVel.Gaming.Engine;
using GarviZoTranslator;

public partial class SettingMenu: MonoBehaviour
{
    /// <summary>
    /// Static reference assigned in Awake, so the most recently awakened instance replaces any
    /// earlier one.
    /// </summary>
    public static SettingMenu ins;

    /// <summary>
    /// Collected again on every open, so children added since the last open are also refreshed.
    /// </summary>
    TextTranslator[] SettingMenuTTrans;

    public TextMesh SettingCoins;
    public Button RemoveAdsButton;
    public GameObject FBIcon;
    public TextTranslator FBLogoutTex;
    public GameObject SettingMenuParentObj;
    public List<GameObject> PumpObjects;
    public LangMenu LangMenuIntance;

    public GameObject reedemButton;
	// Use this for initialization
    void Awake()
    {
        ins = this;
        NotificationCentre.Me.AddObserver(this, "ShowSettingMenu");
        NotificationCentre.Me.AddObserver(this, "CloseSettingMenu");
        NotificationCentre.Me.AddObserver(this, "HideSettingMenu");
        NotificationCentre.Me.AddObserver(this, "AdsChange");
        NotificationCentre.Me.AddObserver(this, "FBChange");
        NotificationCentre.Me.AddObserver(this, "Reedem");
    }

    void Start()
    {
        // Polls the coin total four times a second, starting at once, rather than reacting to coin
        // changes.
        InvokeRepeating("UpdateCoins", 0f, 0.25f);
    }

    // Binds the Facebook events to the methods responsible for facebook being logged in and out respectively
    void OnEnable()
    {
        // Listen for events
        Singleton<FBService>.Me.FacebookLoginEvent += FacebookLoginEListner;
        Singleton<FBService>.Me.FacebookLogoutEvent += FacebookLogoutEListner;
    }

    void OnDisable()
    {
        // Unsubscribing is skipped when the service reference is null.
        if(Singleton<FBService>.Me != null)
        {
            Singleton<FBService>.Me.FacebookLoginEvent -= FacebookLoginEListner;
            Singleton<FBService>.Me.FacebookLogoutEvent -= FacebookLogoutEListner;
        }
    }

    //Callback method when user is Facebook Logged in
    void FacebookLoginEListner()
    {
        MyDebug.Log("SettingMenu::FacebookLoginEListner => Faceboook Login Done");
        FBChange();
    }

    //Callback method when user is Facebook login logged out
    void FacebookLogoutEListner(string message)
    {
        MyDebug.Log("SettingMenu::FacebookLogoutEListner => Faceboook Logout Done");
        FBChange();
    }

    void UpdateCoins()
    {
        // Rich-text markup puts a green plus sign in front of the coin count.
        SettingCoins.text = "<color=#23B72D>+</color>" + Singleton<GUtility>.Me.PProgress.Coins + "";
    }

    void AdsChange()
    {
        // The button is disabled once ads are removed and enabled otherwise.
        if(Singleton<GUtility>.Me.PProgress.IsRemoveAds)
        {
			RemoveAdsButton.SetDisable(true);
        } else {
			RemoveAdsButton.SetDisable(false);
        }
    }

    void FBChange()
    {
        // The label names the action that is available: a valid session shows the "LogOut" key,
        // and anything else shows "LogIn".
        if(Singleton<FBService>.Me.IsValidFB())
        {
			FBLogoutTex.SetKey ("LogOut");
        } else{
			FBLogoutTex.SetKey ("LogIn");
        }
    }


    public IEnumerator Reedem(ButtonEventArgs args)
    {
       
        // All of the work is done by the plugin call, and the coroutine ends immediately.
        PluginManager.GetRewardForCode();
        yield break;
    }

    public IEnumerator ShowSettingMenu(ButtonEventArgs args)
    {
        // Starts hidden and is shown only when GAME_REDEEM_ENABLE reads "TRUE" in any letter case.
        // A missing or empty value keeps it hidden.
        reedemButton.SetActive(false);
        string value = Singleton<GUtility>.Me.GetValvitixRemoteParameter("GAME_REDEEM_ENABLE");
        if(!string.IsNullOrEmpty(value) && value.ToUpper().Equals("TRUE")){
            reedemButton.SetActive(true);
        }
        Singleton<GUtility>.Me.LastMenu = "SettingMenu";
        float waitTime = 0f;
        // The layer stays "Wait" until the punch-in has finished and is then set to "Settings".
        GameEngine.CurrentLayer = "Wait";
        MyDebug.Log(Singleton<GUtility>.Me.LastLayer + " - " + Singleton<GUtility>.Me.LastMenu);
        // Coming back from localization clears the marker and keeps waitTime at 0. In the main
        // menu scene, the main menu is hidden and given 0.15 s before the tint fades in.
        if (Singleton<GUtility>.Me.LastLayer.Equals("Localization"))
        {
            Singleton<GUtility>.Me.LastLayer = string.Empty;
        }
        else if(Application.loadedLevelName.Contains("MainMenu"))
        {
            Singleton<GUtility>.Me.LastMenu = "MainMenu";
            NotificationCentre.Me.PostNotification(new Notification(this, "HideMainMenu"));
            waitTime = 0.15f;
        }
        yield return StartCoroutine(GameEngine.Wait(waitTime));        
        Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.08f));

        // Objects are set to full scale while the flag and texts refresh, and after one frame they
        // are reset to 0,0,1 before PunchInObjects animates them.
        Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(PumpObjects);
        LangMenuIntance.ChangeFlag();
        SettingMenuParentObj.SetActive(true);

        FBLogoutTex.gameObject.SetActive(true);
        FBIcon.SetActive(true);

        SettingMenuTTrans = SettingMenuParentObj.transform.GetComponentsInChildren<TextTranslator>();
        foreach(TextTranslator tt in SettingMenuTTrans)
        {
            tt.Refresh();
        }
        FBChange();
        AdsChange();
        yield return new WaitForEndOfFrame();

        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PumpObjects);
        Singleton<GUtility>.Me.FadeOutFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.08f));

        GameEngine.CurrentLayer = "Settings";
        Singleton<GUtility>.Me.CurMenu = Menus.Settings;
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(PumpObjects));
        GameEngine.CurrentLayer = "Settings";
        
		Singleton<GUtility>.Me.OnScreenChange("Settings", "Open");
        Singleton<GUtility>.Me.ShowBannerMenu();

		PluginManager.LogEvent("click_settings_button");

        // Calls a static Java method through Unity's Android bridge to show an interstitial tagged
        // "setting". AndroidJavaClass is meant for Android builds.
        AndroidJavaClass adsClass = new AndroidJavaClass("com.crazy.craft.Ads");
        adsClass.CallStatic("showInterstitial", new object[] { "setting" });
    }

    public IEnumerator HideSettingMenu(ButtonEventArgs args)
    {
        GameEngine.CurrentLayer = "Wait";
        
        // Punch-out first, then 0.2 s more, before the panel is deactivated and its scale reset to
        // 0,0,1 for the next open.
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(PumpObjects, 0f, 0.1f));
        
        yield return StartCoroutine(GameEngine.Wait(0.2f));
        SettingMenuParentObj.SetActive(false);
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PumpObjects);
    }

    public IEnumerator CloseSettingMenu(ButtonEventArgs args)
    {
        // Runs the full hide first. The main menu is re-shown only in the main menu scene, and
        // LastLayer is cleared in every case.
        yield return StartCoroutine(HideSettingMenu(args));
        
        if (Application.loadedLevelName.Contains("MainMenu"))
        {
            NotificationCentre.Me.PostNotification(new Notification(this, "ShowMainMenu"));
        }
        Singleton<GUtility>.Me.LastLayer = string.Empty;
        Singleton<GUtility>.Me.OnScreenChange("Settings", "Closed");
    }
}
