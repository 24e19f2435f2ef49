using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The UI prefabs the scripts load (HUD under Canvas_Buttons, panels as roots, RODO panels) and
/// the level picker with its prefabs, as the Unity editor holds them.
/// </summary>
public static partial class Prefabs
{
    // Clip lengths of the panels' show and hide animations.
    const float UIShowTime = 0.5f;
    const float UIHideTime = 0.4f;

    static readonly Vector2 UIScreenSize = new Vector2(720, 1280);
    static readonly Vector2 UIButtonSize = new Vector2(320, 100);
    static readonly Color UIGray = new Color(0.5f, 0.5f, 0.5f, 1f);

    static void RegisterUI()
    {
        Engine.RegisterResource("Prefabs/UI_Bar_Timer", () => UIBarTimer());
        Engine.RegisterResource("Prefabs/UI_StarsPanel", () => UIStarsPanel());
        Engine.RegisterResource("Prefabs/UI_DrinkCounter", () => UIDrinkCounter());
        Engine.RegisterResource("Prefabs/UI_Pause_Button", () => UIPauseButton());
        Engine.RegisterResource("Prefabs/UI_PausePanel", () => UIPausePanel());
        Engine.RegisterResource("Prefabs/UI_WinPanel", () => UIWinPanel());
        Engine.RegisterResource("Prefabs/UI_LosePanel", () => UILosePanel());
        Engine.RegisterResource("Prefabs/UI_OptionsPanel", () => UIOptionsPanelPrefab());
        Engine.RegisterResource("Prefabs/UI_RateAppPanel", () => UIRateAppPanelPrefab());
        for (int i = 1; i <= 3; i++)
        {
            int id = i;
            Engine.RegisterResource("Prefabs/UI_Tutorial_" + id, () => UITutorial(id));
        }
        Engine.RegisterResource("Prefabs/MoveFingerReminder/UI_MoveFingerReminder", () => UIMoveFingerReminder());
        Engine.RegisterResource("RODO_Info", () => UIRodoInfo());
        Engine.RegisterResource("RODO_Privacy_Menu", () => UIRodoPrivacyMenu());
        Engine.RegisterResource("RODO_CancelConsent_Sucessfully", () => UIRodoCancelConsent());
    }

    // ---- HUD (children of Canvas_Buttons: x from its left edge, y down from its top) ----------

    static GameObject UIBarTimer()
    {
        GameObject go = Build.UI("UI_Bar_Timer", null, new Vector2(360, -70), new Vector2(440, 60), typeof(TimeCounter));
        UIPlace(Build.Image("UI_Background", go.transform), Vector2.zero, new Vector2(440, 60));
        UIPlace(Build.Image("UI_Fill", go.transform), Vector2.zero, new Vector2(400, 40));
        UIPlace(Build.Image("UI_Crown_Pin", go.transform), new Vector2(0, 30), new Vector2(50, 50));
        return go;
    }

    static GameObject UIStarsPanel()
    {
        GameObject go = Build.UI("UI_StarsPanel", null, new Vector2(650, -260), new Vector2(100, 300), typeof(StarsManager));
        for (int i = 1; i <= 3; i++)
        {
            Image starImage = UIPlace(Build.Image("UI_Star_" + i, go.transform), new Vector2(0, 100 - 100 * (i - 1)), new Vector2(80, 80));
            starImage.sprite = Build.Sprite(80, 80);
            starImage.color = UIGray;
            Star star = starImage.gameObject.AddComponent<Star>();
            Set(star, "starSound", "star_progress_" + i);
            UIPlace(Build.Image("UI_Star_Progress", starImage.transform), Vector2.zero, new Vector2(80, 0));
            UIHidden(UIPlace(Build.Image("UI_Star_Finished_Shine", starImage.transform), Vector2.zero, new Vector2(110, 110)));
            UIHidden(UIPlace(Build.Image("UI_Star_Finished", starImage.transform), Vector2.zero, new Vector2(80, 80)));
        }
        return go;
    }

    static GameObject UIDrinkCounter()
    {
        GameObject go = Build.UI("UI_DrinkCounter", null, new Vector2(90, -200), new Vector2(140, 70), typeof(DrinkCounter));
        UIPlace(Build.Image("UI_Glass_Icon", go.transform), new Vector2(-40, 0), new Vector2(50, 60));
        UIPlace(Build.Text("UI_Counter_Text", go.transform, "0/0"), new Vector2(25, 0), new Vector2(80, 60));
        return go;
    }

    static GameObject UIPauseButton()
    {
        // The click action is given at run time (SetOnClickButtonAction).
        GameObject go = Build.UI("UI_Pause_Button", null, new Vector2(660, -70), new Vector2(80, 80), typeof(Image), typeof(Button), typeof(PauseButton));
        go.GetComponent<Image>().sprite = Build.Sprite();
        return go;
    }

    // ---- panels (screen-space canvases, roots) ------------------------------------------------

    static GameObject UIPausePanel()
    {
        GameObject go = UIPanelRoot("UI_PausePanel", typeof(Animator), typeof(PausePanel));
        go.GetComponent<Animator>().AddEvent("", "OnEndShow", UIShowTime).AddEvent("Hide", "OnEndHide", UIHideTime);
        PausePanel panel = go.GetComponent<PausePanel>();
        UIPlace(Build.TranslatedText("Title", go.transform, "PausePanel_Title"), new Vector2(0, 400), new Vector2(600, 120));
        UIButton("Continue", go.transform, new Vector2(0, 150), "PausePanel_Continue", panel.OnClickContinue);
        UIButton("Restart", go.transform, new Vector2(0, 20), "PausePanel_Restart", panel.OnClickRestart);
        UIButton("Menu", go.transform, new Vector2(0, -110), "PausePanel_Menu", panel.OnClickMenu);
        UILocalBannerAd(go.transform, new Vector2(0, -420));
        return go;
    }

    static GameObject UIWinPanel()
    {
        GameObject go = UIPanelRoot("UI_WinPanel", typeof(Animator), typeof(WinPanel));
        go.GetComponent<Animator>().AddEvent("", "OnShowEnd", UIShowTime).AddEvent("Hide", "OnEndHide", UIHideTime);
        WinPanel panel = go.GetComponent<WinPanel>();
        panel.starParticlesPrefab = Engine.BuildAsset(() => UIStarParticles());
        UIPlace(Build.TranslatedText("Title", go.transform, "WinPanel_Title"), new Vector2(0, 480), new Vector2(600, 120));
        for (int i = 1; i <= 3; i++)
        {
            // The middle star is higher, as it grows bigger (WinPanel's star2 sizes).
            Image star = UIPlace(Build.Image("Star" + i, go.transform), new Vector2(-180 + 180 * (i - 1), i == 2 ? 320 : 290), new Vector2(120, 120));
            star.color = UIGray;
            Image fill = UIPlace(Build.Image("Star_Fill", star.transform), Vector2.zero, new Vector2(120, 120));
            fill.sprite = Build.Sprite(120, 120);
            UIHidden(UIPlace(Build.Image("Star_Fill2", star.transform), Vector2.zero, new Vector2(120, 120)));
            UIHidden(UIPlace(Build.Image("Star_Shine", star.transform), Vector2.zero, new Vector2(180, 180)));
        }
        Image crown = UIPlace(Build.Image("Crown", go.transform), new Vector2(0, 170), new Vector2(100, 80));
        crown.color = UIGray;
        UIPlace(Build.Image("Crown_Fill", crown.transform), Vector2.zero, new Vector2(100, 80));
        UIHidden(UIPlace(Build.Image("Crown_Shine", crown.transform), Vector2.zero, new Vector2(160, 130)));
        // The served drink is copied here at scale 30 (WinPanel.CreateDrink).
        Build.UI("Glass", go.transform, new Vector2(0, -60), new Vector2(200, 300));
        UIButton("Restart", go.transform, new Vector2(-220, -420), "WinPanel_Restart", panel.OnClickRestart, new Vector2(200, 100));
        UIButton("Menu", go.transform, new Vector2(0, -420), "WinPanel_Menu", panel.OnClickMenu, new Vector2(200, 100));
        UIButton("NextLevel", go.transform, new Vector2(220, -420), "WinPanel_NextLevel", panel.OnClickNextLevel, new Vector2(200, 100));
        return go;
    }

    /// <summary>WinPanel.starParticlesPrefab: played under a star or the crown.</summary>
    static GameObject UIStarParticles()
    {
        GameObject go = Build.Object("Particles_Star", null, typeof(ParticleSystem));
        Build.Object("Particle_Foreground", go.transform, new Vector3(0, 0, -1), typeof(ParticleSystem));
        return go;
    }

    static GameObject UILosePanel()
    {
        GameObject go = UIPanelRoot("UI_LosePanel", typeof(Animator), typeof(LosePanel));
        go.GetComponent<Animator>().AddEvent("", "OnShowEnd", UIShowTime).AddEvent("Hide", "OnEndHide", UIHideTime);
        LosePanel panel = go.GetComponent<LosePanel>();
        UIPlace(Build.TranslatedText("Title", go.transform, "LosePanel_Title"), new Vector2(0, 480), new Vector2(600, 120));
        // Filled with the reason by SetReasonAndButtons, which also shows one reason image and one
        // button panel.
        UIPlace(Build.Text("SubTitle_Text", go.transform), new Vector2(0, 360), new Vector2(600, 120));
        UIPlace(Build.Image("TooMuch_Image", go.transform), new Vector2(0, 120), new Vector2(300, 300));
        UIPlace(Build.Image("TooSlow_Image", go.transform), new Vector2(0, 120), new Vector2(300, 300));
        UIPlace(Build.Image("WrongLiquid_Image", go.transform), new Vector2(0, 120), new Vector2(300, 300));

        GameObject withAd = Build.UI("PanelWithAdButton", go.transform, new Vector2(0, -280), new Vector2(720, 400));
        UIButton("ContinueAd_Button", withAd.transform, new Vector2(0, 120), "LosePanel_ContinueAd", panel.OnClickContinueAd, new Vector2(440, 110));
        UIButton("Restart", withAd.transform, new Vector2(-130, -40), "LosePanel_Restart", panel.OnClickRestart, new Vector2(240, 100));
        UIButton("Menu", withAd.transform, new Vector2(130, -40), "LosePanel_Menu", panel.OnClickMenu, new Vector2(240, 100));

        GameObject withoutAd = Build.UI("PanelWithoutAdButton", go.transform, new Vector2(0, -280), new Vector2(720, 400));
        UIButton("Restart", withoutAd.transform, new Vector2(0, 60), "LosePanel_Restart", panel.OnClickRestart);
        UIButton("Menu", withoutAd.transform, new Vector2(0, -70), "LosePanel_Menu", panel.OnClickMenu);
        return go;
    }

    static GameObject UIOptionsPanelPrefab()
    {
        GameObject go = UIPanelRoot("UI_OptionsPanel", typeof(Animator), typeof(UIOptionsPanel));
        go.GetComponent<Animator>().AddEvent("", "OnEndShow", UIShowTime).AddEvent("Hide", "OnEndHide", UIHideTime);
        UIOptionsPanel panel = go.GetComponent<UIOptionsPanel>();
        UIPlace(Build.TranslatedText("Title", go.transform, "OptionsPanel_Title"), new Vector2(0, 460), new Vector2(600, 120));
        panel.soundButton = UIToggleButton("Sound", go.transform, new Vector2(-130, 260), "OptionsPanel_Sound", panel.OnSoundButtonPressed);
        panel.musicButton = UIToggleButton("Music", go.transform, new Vector2(130, 260), "OptionsPanel_Music", panel.OnMusicButtonPressed);
        UIButton("Facebook", go.transform, new Vector2(0, 60), "OptionsPanel_Facebook", panel.OnFacebookButtonPressed);
        UIButton("Privacy", go.transform, new Vector2(0, -70), "OptionsPanel_Privacy", panel.OnPrivacyButtonPressed);
        UIButton("Achievements", go.transform, new Vector2(0, -200), "OptionsPanel_Achievements", panel.OnAchievementsButtonPressed);
        UIButton("Close", go.transform, new Vector2(0, -400), "OptionsPanel_Close", panel.OnBackAction);
        return go;
    }

    /// <summary>An on/off button: a click flips it, its onStateChanged calls the handler.</summary>
    static UIDoubleStateButton UIToggleButton(string name, Transform parent, Vector2 position, string section, UnityAction<bool> handler)
    {
        Button button = UIPlace(Build.Button(name, parent, null), position, new Vector2(160, 160));
        button.transition = Selectable.Transition.None;
        UIDoubleStateButton toggle = button.gameObject.AddComponent<UIDoubleStateButton>();
        toggle.targetImage = button.GetComponent<Image>();
        toggle.onActive = toggle.targetImage.sprite;
        toggle.onInactive = Build.Sprite();
        Build.Wire(button.onClick, toggle.OnStateChanged);
        Build.Wire<bool>(toggle.onStateChanged, handler);
        UIPlace(Build.TranslatedText("Text", button.transform, section), new Vector2(0, -110), new Vector2(240, 60));
        return toggle;
    }

    static GameObject UIRateAppPanelPrefab()
    {
        GameObject go = UIPanelRoot("UI_RateAppPanel", typeof(Animator), typeof(UIRateAppPanel));
        go.GetComponent<Animator>().AddEvent("", "OnApear", UIShowTime).AddEvent("Hide", "OnHide", UIHideTime);
        UIRateAppPanel panel = go.GetComponent<UIRateAppPanel>();
        panel.topText = UIPlace(Build.Text("TopText", go.transform), new Vector2(0, 300), new Vector2(640, 300));
        UIPlace(Build.Image("Stars_Image", go.transform), new Vector2(0, 40), new Vector2(400, 120));
        UIButton("Rate", go.transform, new Vector2(0, -200), "RateApp_Rate", panel.OnRateAppButtonPressed);
        UIButton("Close", go.transform, new Vector2(0, -340), "RateApp_Close", panel.OnCloseButtonPressed);
        return go;
    }

    static GameObject UITutorial(int id)
    {
        GameObject go = UIPanelRoot("UI_Tutorial_" + id, typeof(Animator), typeof(TutorialPanel));
        go.GetComponent<Animator>().AddEvent("", "OnEndShow", UIShowTime).AddEvent("Hide", "OnEndHide", UIHideTime);
        TutorialPanel panel = go.GetComponent<TutorialPanel>();
        // Frozen until the show animation ends (TutorialPanel.OnEndShow).
        GameObject spine = Build.UI("Tutorial_Animation", go.transform, new Vector2(0, 180), new Vector2(500, 500), typeof(SkeletonGraphic));
        spine.GetComponent<SkeletonGraphic>().freeze = true;
        UIPlace(Build.TranslatedText("Tutorial_Text", go.transform, "Tutorial_" + id), new Vector2(0, -200), new Vector2(620, 200));
        UIButton("Ok", go.transform, new Vector2(0, -420), "Tutorial_Ok", panel.OnClickButtonOk);
        return go;
    }

    static GameObject UIMoveFingerReminder()
    {
        GameObject go = Build.UI("UI_MoveFingerReminder", null, Vector2.zero, UIScreenSize, typeof(Canvas));
        // MoveFingerReminder fades it in and sets the looping animation "4".
        Build.UI("MoveFinger_Animation", go.transform, new Vector2(180, -100), new Vector2(300, 400), typeof(SkeletonGraphic));
        return go;
    }

    // ---- RODO (consent) panels ----------------------------------------------------------------

    static GameObject UIRodoInfo()
    {
        GameObject go = UIPanelRoot("RODO_Info", typeof(Animator), typeof(RODOInfoPanelController));
        // Appear is set a second after creation and sends nothing; Disappear ends the panel.
        go.GetComponent<Animator>().AddEvent("Appear", "", UIShowTime).AddEvent("Disappear", "OnEndAnimation", UIHideTime);
        RODOInfoPanelController panel = go.GetComponent<RODOInfoPanelController>();
        // Filled from RODO_InfoPanel_MainText by the controller.
        UIPlace(Build.Text("MainTextField", go.transform), new Vector2(0, 360), new Vector2(640, 360));
        GameObject agreements = Build.UI("AgreementTextGroup", go.transform, new Vector2(0, 0), new Vector2(640, 260), typeof(Animator));
        // Next slides the second agreement in place of the first; it sends no message.
        agreements.GetComponent<Animator>().AddEvent("Next", "", UIShowTime);
        UIPlace(Build.TranslatedText("Agreement_1", agreements.transform, "RODO_InfoPanel_Agreement_1"), Vector2.zero, new Vector2(640, 260));
        UIPlace(Build.TranslatedText("Agreement_2", agreements.transform, "RODO_InfoPanel_Agreement_2"), new Vector2(720, 0), new Vector2(640, 260));
        UIPlace(Build.Text("Counter", go.transform, "1 / 2"), new Vector2(0, -170), new Vector2(200, 60));
        UIButton("Agree", go.transform, new Vector2(0, -300), "RODO_InfoPanel_Agree", panel.OnAgreeButtonPressed);
        UIButton("Disagree", go.transform, new Vector2(0, -430), "RODO_InfoPanel_Disagree", panel.OnDisagreeButtonPressed);
        return go;
    }

    static GameObject UIRodoPrivacyMenu()
    {
        GameObject go = UIPanelRoot("RODO_Privacy_Menu", typeof(Animator), typeof(RODOPrivacyMenu));
        go.GetComponent<Animator>().AddEvent("Hide", "OnEndAnimation", UIHideTime);
        RODOPrivacyMenu panel = go.GetComponent<RODOPrivacyMenu>();
        UIPlace(Build.TranslatedText("Title", go.transform, "RODO_PrivacyMenu_Title"), new Vector2(0, 400), new Vector2(600, 120));
        UIButton("CancelConsent", go.transform, new Vector2(0, 150), "RODO_PrivacyMenu_CancelConsent", panel.OnClickCancelConsent, new Vector2(500, 100));
        UIButton("Privacy", go.transform, new Vector2(0, 20), "RODO_PrivacyMenu_Privacy", panel.OnClickPrivacy, new Vector2(500, 100));
        UIButton("Close", go.transform, new Vector2(0, -300), "RODO_PrivacyMenu_Close", panel.OnBackAction);
        return go;
    }

    static GameObject UIRodoCancelConsent()
    {
        GameObject go = UIPanelRoot("RODO_CancelConsent_Sucessfully", typeof(Animator), typeof(RODOCancelConsentSucessfully));
        go.GetComponent<Animator>().AddEvent("Hide", "OnEndAnimation", UIHideTime);
        UIPlace(Build.TranslatedText("Text", go.transform, "RODO_CancelConsent_Text"), Vector2.zero, new Vector2(600, 300));
        return go;
    }

    // ---- level picker (a GameScene object) ----------------------------------------------------

    /// <summary>
    /// The level picker: a canvas whose children are hidden until Show, the fading group, the
    /// panel that slides in, the scroll area and the vertical layout the world panels go into.
    /// </summary>
    public static GameObject LevelPicker(Transform parent)
    {
        WorldsColoursList colours = UIWorldsColours();

        GameObject go = Build.UI("UI_LevelsPicker", parent, Vector2.zero, UIScreenSize, typeof(Canvas), typeof(UILevelsPicker));
        UILevelsPicker picker = go.GetComponent<UILevelsPicker>();
        Image fade = UIPlace(Build.Image("LevelsPicker_Panel", go.transform), Vector2.zero, UIScreenSize);
        fade.gameObject.AddComponent<CanvasGroup>();
        GameObject movable = Build.UI("LevelsPicker_MovablePanel", fade.transform, Vector2.zero, UIScreenSize);
        UIPlace(Build.TranslatedText("Title", movable.transform, "LevelPicker_Title"), new Vector2(0, 570), new Vector2(500, 100));
        UIPlace(Build.Button("Close", movable.transform, picker.OnBackAction), new Vector2(300, 570), new Vector2(90, 90));
        GameObject scroll = Build.UI("Worlds_Scroll", movable.transform, new Vector2(0, -70), new Vector2(720, 1100), typeof(Image));
        scroll.GetComponent<Image>().sprite = Build.Sprite();
        // Turned on by the picker once every world panel is laid out.
        GameObject layout = Build.UI("Worlds_VerticalLayout", scroll.transform, Vector2.zero, new Vector2(720, 1100), typeof(VerticalLayoutGroup), typeof(ContentSizeFitter));
        layout.GetComponent<VerticalLayoutGroup>().enabled = false;
        layout.GetComponent<ContentSizeFitter>().enabled = false;

        Set(picker, "worldPanelPrefab", Engine.BuildAsset(() => UIWorldPanelPrefab(colours)));
        Set(picker, "newLevelsSoonPrefab", Engine.BuildAsset(() => UINewLevelsSoon()));
        Set(picker, "verticalLayoutTransform", layout.transform);
        Set(picker, "worldsScrollTransform", (RectTransform)scroll.transform);
        Set(picker, "movablePanel", (RectTransform)movable.transform);
        return go;
    }

    static WorldsColoursList UIWorldsColours()
    {
        List<WorldColoursPalette> palettes = new List<WorldColoursPalette>();
        Color[] panels = { new Color(0.16f, 0.55f, 0.75f), new Color(0.75f, 0.35f, 0.55f) };
        Color[] levels = { new Color(0.12f, 0.42f, 0.6f), new Color(0.6f, 0.26f, 0.42f) };
        Color[] pressed = { new Color(0.08f, 0.3f, 0.45f), new Color(0.45f, 0.18f, 0.3f) };
        for (int i = 0; i < panels.Length; i++)
        {
            WorldColoursPalette palette = ScriptableObject.CreateInstance<WorldColoursPalette>();
            palette.name = "WorldColoursPalette_" + (i + 1);
            palette.worldId = i + 1;
            palette.worldPanel = panels[i];
            palette.levelBackground = levels[i];
            palette.levelBackgroundPressed = pressed[i];
            palette.inactiveStar = new Color(0.3f, 0.3f, 0.3f, 0.6f);
            palettes.Add(palette);
        }
        WorldsColoursList list = ScriptableObject.CreateInstance<WorldsColoursList>();
        list.name = "WorldsColoursList";
        Set(list, "worldColours", palettes);
        return list;
    }

    /// <summary>One world: its label on top of the grid of level panels.</summary>
    static UIWorldPanel UIWorldPanelPrefab(WorldsColoursList colours)
    {
        GameObject go = Build.UI("UI_WorldPanel", null, Vector2.zero, new Vector2(680, 1000), typeof(UIWorldPanel));
        UIWorldPanel panel = go.GetComponent<UIWorldPanel>();
        GameObject grid = Build.UI("WorldsGrid", go.transform, new Vector2(0, -130), new Vector2(680, 870), typeof(ContentSizeFitter));

        GameObject labelObject = Build.UI("WorldLabel", go.transform, new Vector2(0, -10), new Vector2(680, 120), typeof(Image), typeof(UIWorldLabel));
        Image background = labelObject.GetComponent<Image>();
        background.sprite = Build.Sprite();
        UIWorldLabel label = labelObject.GetComponent<UIWorldLabel>();
        Set(label, "worldText", UIPlace(Build.Text("World_Text", labelObject.transform), new Vector2(-180, 0), new Vector2(300, 80)));
        UIPlace(Build.Image("Stars_Icon", labelObject.transform), new Vector2(60, 0), new Vector2(50, 50));
        Set(label, "starsProgressText", UIPlace(Build.Text("Stars_Text", labelObject.transform), new Vector2(140, 0), new Vector2(100, 60)));
        UIPlace(Build.Image("Crowns_Icon", labelObject.transform), new Vector2(220, 0), new Vector2(50, 50));
        Set(label, "crownsProgressText", UIPlace(Build.Text("Crowns_Text", labelObject.transform), new Vector2(290, 0), new Vector2(90, 60)));
        Set(label, "panelBackground", background);
        Set(label, "worldsColours", colours);

        Set(panel, "worldsGridTransform", grid.transform);
        Set(panel, "label", label);
        Set(panel, "levelPanelPrefab", Engine.BuildAsset(() => UILevelPanelPrefab(colours)));
        Set(panel, "lockedLevelPanelPrefab", Engine.BuildAsset(() => UILockedLevelPanelPrefab()));
        return panel;
    }

    static UILevelPanel UILevelPanelPrefab(WorldsColoursList colours)
    {
        GameObject go = Build.UI("UI_LevelPanel", null, Vector2.zero, new Vector2(150, 150), typeof(Image), typeof(Button), typeof(UILevelPanel));
        Image background = go.GetComponent<Image>();
        background.sprite = Build.Sprite();
        UILevelPanel panel = go.GetComponent<UILevelPanel>();
        Build.Wire(go.GetComponent<Button>().onClick, panel.OnLevelPressed);
        Set(panel, "backgroundImage", background);
        Set(panel, "levelIdText", UIPlace(Build.Text("Level_Text", go.transform), new Vector2(0, 15), new Vector2(120, 80)));
        Set(panel, "firstStar", UIPlace(Build.Image("Star_1", go.transform), new Vector2(-40, -45), new Vector2(36, 36)));
        Set(panel, "secondStar", UIPlace(Build.Image("Star_2", go.transform), new Vector2(0, -50), new Vector2(36, 36)));
        Set(panel, "thirdStar", UIPlace(Build.Image("Star_3", go.transform), new Vector2(40, -45), new Vector2(36, 36)));
        Set(panel, "crownImage", UIPlace(Build.Image("Crown", go.transform), new Vector2(0, 70), new Vector2(50, 40)));
        Set(panel, "activeStartColour", new Color(1f, 0.85f, 0.1f));
        Set(panel, "worldsColours", colours);
        return panel;
    }

    static UILockedLevelPanel UILockedLevelPanelPrefab()
    {
        GameObject go = Build.UI("UI_LockedLevelPanel", null, Vector2.zero, new Vector2(150, 150), typeof(Image), typeof(UILockedLevelPanel));
        go.GetComponent<Image>().sprite = Build.Sprite();
        go.GetComponent<Image>().color = UIGray;
        UIPlace(Build.Image("Lock_Icon", go.transform), Vector2.zero, new Vector2(60, 70));
        return go.GetComponent<UILockedLevelPanel>();
    }

    static RectTransform UINewLevelsSoon()
    {
        GameObject go = Build.UI("UI_NewLevelsSoon", null, Vector2.zero, new Vector2(680, 300), typeof(Image));
        go.GetComponent<Image>().sprite = Build.Sprite();
        UIPlace(Build.TranslatedText("NewLevelsSoon_Text", go.transform, "LevelPicker_NewLevelsSoon"), Vector2.zero, new Vector2(600, 200));
        return (RectTransform)go.transform;
    }

    // ---- helpers ------------------------------------------------------------------------------

    /// <summary>A full-screen panel root (a canvas) with a dimming background.</summary>
    static GameObject UIPanelRoot(string name, params Type[] components)
    {
        Type[] types = new Type[components.Length + 1];
        types[0] = typeof(Canvas);
        components.CopyTo(types, 1);
        GameObject go = Build.UI(name, null, Vector2.zero, UIScreenSize, types);
        Image background = UIPlace(Build.Image("Background", go.transform), Vector2.zero, UIScreenSize);
        background.color = new Color(0f, 0f, 0f, 0.6f);
        return go;
    }

    /// <summary>A button with a translated label child "Text".</summary>
    static Button UIButton(string name, Transform parent, Vector2 position, string section, UnityAction handler)
    {
        return UIButton(name, parent, position, section, handler, UIButtonSize);
    }

    static Button UIButton(string name, Transform parent, Vector2 position, string section, UnityAction handler, Vector2 size)
    {
        Button button = UIPlace(Build.Button(name, parent, handler), position, size);
        UIPlace(Build.TranslatedText("Text", button.transform, section), Vector2.zero, size);
        return button;
    }

    /// <summary>The pause panel's banner: a local ad image that opens its link.</summary>
    static void UILocalBannerAd(Transform parent, Vector2 position)
    {
        GameObject go = Build.UI("LocalBannerAd", parent, position, new Vector2(640, 200), typeof(Image), typeof(Button), typeof(LocalBannerAd));
        Image image = go.GetComponent<Image>();
        image.sprite = Build.Sprite();
        LocalBannerAd ad = go.GetComponent<LocalBannerAd>();
        Set(ad, "adImage", image);
        Build.Wire(go.GetComponent<Button>().onClick, ad.OnAdPressed);
    }

    static T UIPlace<T>(T component, Vector2 position, Vector2 size) where T : Component
    {
        RectTransform rect = (RectTransform)component.transform;
        rect.anchoredPosition = position;
        rect.sizeDelta = size;
        return component;
    }

    /// <summary>A transparent image that an animation fades in.</summary>
    static void UIHidden(Image image)
    {
        image.color = new Color(1f, 1f, 1f, 0f);
    }
}
