/*
 * Opens, closes and applies the language picker. ShowLangMenu hides the settings menu, builds the
 * picker with refreshed translated text and punches its objects in. ChangeLang applies the chosen
 * language, saves it and runs CloseLangMenu. CloseLangMenu hides the picker through HideLangMenu
 * and asks the settings menu to show again. Screen state is shared through GUtility's CurMenu,
 * LastMenu and LastLayer and through GameEngine.CurrentLayer.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GarviZoTranslator;
using IxlaVel.Gaming.Engine;

public class LangMenu : MonoBehaviour
{
    TextTranslator[] LangMenuTTrans;
    public SpriteRenderer LangFlag;
    public GameObject LangMenuParentObj;
    public List<GameObject> PumpObjects;

    /// <summary>
    /// Registers for four notifications whose names match the methods of this class.
    /// </summary>
    void Awake()
    {
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ShowLangMenu");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CloseLangMenu");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "HideLangMenu");
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ChangeLang");
    }

    public void ChangeLang(ButtonEventArgs args)
    {
        // The pressed button's object name is the language key, and ChangeFlag later uses the
        // active language to name the flag sprite.
        string lang = args.Container.name;

        MyDebug.LogWarning(lang);
        GarviZoTranslator.Translator.UseLanguage(lang);
        Translator.UseLanguage(lang);
        MyDebug.LogWarning(GarviZoTranslator.Translator.usedLanguage);
        // Progress is saved after switching so the chosen language is kept, and button labels are
        // refreshed in the new language.
        Singleton<GUtility>.Me.SavePProgres();
        Singleton<GUtility>.Me.UpdateButtonStrings();

        ChangeFlag();
        StartCoroutine(CloseLangMenu(new ButtonEventArgs()));
    }

    public void ChangeFlag()
    {
        // Loads a sprite from Resources under LangFlag, so a language key "de" gives the path
        // "LangFlag/de".
        string path = "LangFlag/" + GarviZoTranslator.Translator.usedLanguage;
        MyDebug.Log(path);
        LangFlag.sprite = Resources.Load<Sprite>(path);
    }

    public IEnumerator ShowLangMenu(ButtonEventArgs args)
    {
        SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "HideSettingMenu", new ButtonEventArgs()));
        yield return StartCoroutine(GameEngine.Wait(0.09f));

        Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.09f));

        // The objects are set to full scale while the parent is activated and its TextTranslators
        // refresh. They are then collapsed to (0,0,1) so PunchInObjects can grow them from zero.
        Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(PumpObjects);
        LangMenuParentObj.SetActive(true);
        LangMenuTTrans = LangMenuParentObj.transform.GetComponentsInChildren<TextTranslator>();
        foreach (TextTranslator tt in LangMenuTTrans)
        {
            tt.Refresh();
        }

        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(GameEngine.Wait(0.1f));

        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PumpObjects);

        Singleton<GUtility>.Me.FadeOutFakeTint(0.05f);
        yield return StartCoroutine(GameEngine.Wait(0.09f));

        GameEngine.CurrentLayer = "Localization";
        Singleton<GUtility>.Me.CurMenu = Menus.Localizations;
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchInObjects(PumpObjects, 1, 0.25f, 0, false, 0, 0.05f));
        GameEngine.CurrentLayer = "Localization";
        Singleton<GUtility>.Me.OnScreenChange("Localization", "Open");
        Singleton<GUtility>.Me.ShowBannerMenu();
    }

    public IEnumerator HideLangMenu(ButtonEventArgs args)
    {
        // The layer in use before hiding is kept as LastMenu and LastLayer, and the layer stays
        // "Wait" while the objects punch out.
        Singleton<GUtility>.Me.LastMenu = GameEngine.CurrentLayer;
        Singleton<GUtility>.Me.LastLayer = GameEngine.CurrentLayer;
        GameEngine.CurrentLayer = "Wait";
        yield return StartCoroutine(Singleton<GUtility>.Me.PunchOutObjects(PumpObjects, 0, 0.1f, 0));
        yield return StartCoroutine(GameEngine.Wait(0.2f));
        LangMenuParentObj.SetActive(false);
        // The objects are left collapsed so the next ShowLangMenu starts from zero scale.
        Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(PumpObjects);
    }

    public IEnumerator CloseLangMenu(ButtonEventArgs args)
    {
        yield return StartCoroutine(HideLangMenu(args));

        // LastLayer is set to the picker's layer whatever HideLangMenu recorded, and then the
        // settings menu is asked to reopen.
        Singleton<GUtility>.Me.LastLayer = "Localization";
        SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, "ShowSettingMenu", new ButtonEventArgs()));
        Singleton<GUtility>.Me.OnScreenChange("Localization", "Closed");
    }

}
