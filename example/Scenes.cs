/*
 * Builds the game's scenes in code and registers each under a name with Engine, so a scene is made
 * by calling its builder rather than loading an asset. GameScene, SampleScene and the shared
 * helpers create objects through Build, set component fields directly or through Prefabs.Set, and
 * wire UI events to handlers. BarScenery fills the ZoomAtBarController's scenery fields, and later
 * steps read those fields, so it must run before them. MenuButton and Trigger connect pointer
 * events to a UIScalableButton through an EventTrigger.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scenes as the editor saved them: objects, components, serialized values and wiring.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The strings here are the names a scene is asked for by, so they must match the values
        // given with --scene; "Loading" is the default.
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("GameScene", GameScene);
        Engine.RegisterScene("SampleScene", SampleScene);
    }

    private static void Loading()
    {
        // Globals and AdsController share one object named "Utilities", the same name
        // UserPreferences looks for before making its own.
        Build.Object("Utilities", null, typeof(Globals), typeof(AdsController));
        Build.Object("LoadingSceneObject", null, typeof(LoadingSceneObject));
    }

    private static void GameScene()
    {
        GameObject camera = Build.Object("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera), typeof(CameraSizeController));
        CameraSizeController cameraSize = camera.GetComponent<CameraSizeController>();
        // Only defaultSize matches SampleScene's fixed orthographic size of 8; thinSize widens the
        // view to 9.3 for thin screens.
        cameraSize.defaultSize = 8f;
        cameraSize.thinSize = 9.3f;
        cameraSize.thickSize = 8f;

        GameObject controller = Build.Object("GameController", null, typeof(GameController), typeof(ZoomAtBarController),
            typeof(LiquidPicker), typeof(LevelController), typeof(PouringPrecisionController));
        GameController gameController = controller.GetComponent<GameController>();
        ZoomAtBarController zoom = controller.GetComponent<ZoomAtBarController>();
        // BarScenery must run before the next lines, which read zoom.dude, zoom.stuff,
        // zoom.topLeafes, zoom.bottomLeafes and zoom.buttons that it sets; called earlier, they
        // would be null.
        Transform bar = BarScenery(zoom);
        // The spawn point is a child of the bar, so it follows the bar when the zoom moves it.
        gameController.glassSpawnPoint = Build.Object("GlassSpawnPoint", bar, new Vector3(0, -2.637f, 0)).transform;
        FitToScreen(zoom.dude.gameObject);
        FitToScreen(zoom.stuff.gameObject);
        // Both leaf layers get a sortingOrder of 20 through Prefabs.Set.
        Prefabs.Set(zoom.topLeafes.gameObject.AddComponent<SetRendererSortingOrder>(), "sortingOrder", 20);
        Prefabs.Set(zoom.bottomLeafes.gameObject.AddComponent<SetRendererSortingOrder>(), "sortingOrder", 20);
        // Positions are local to the MenuButtons object at y -4.54: Start sits at its centre, and
        // Options and Levels sit 1.6 to either side and 1.3 lower.
        MenuButton("Start", zoom.buttons, new Vector3(0, 0, 0), gameController.OnStartButtonPressed);
        MenuButton("Options", zoom.buttons, new Vector3(-1.6f, -1.3f, 0), gameController.OnOptionsButtonPressed);
        MenuButton("Levels", zoom.buttons, new Vector3(1.6f, -1.3f, 0), gameController.OnSelectLevelButtonPressed);

        SpriteRenderer frame = Build.Object("LiquidFrame", null, new Vector3(0, -4.5f, 6), typeof(SpriteRenderer), typeof(LiquidFrameController)).GetComponent<SpriteRenderer>();
        frame.sprite = Build.Sprite();
        frame.drawMode = SpriteDrawMode.Sliced;
        frame.size = new Vector2(9, 7);
        frame.gameObject.AddComponent<SetSortingLayer>().sortingLayerName = "Glass";
        Build.Object("BottlesManager", null, typeof(BottlesManager));
        Build.Object("ButtonsPickLiquidManager", null, typeof(ButtonsPickLiquidManager));

        GameObject canvas = Build.UI("Canvas_Buttons", null, typeof(Canvas), typeof(CanvasWorldSpaceResize));
        RectTransform canvasRect = (RectTransform)canvas.transform;
        // A scale of 0.01 makes 100 canvas units one world unit, and the pivot of (0, 1) puts the
        // canvas origin at its top-left corner.
        canvasRect.localScale = new Vector3(0.01f, 0.01f, 1);
        canvasRect.pivot = new Vector2(0, 1);

        Prefabs.LevelPicker(null);

        TestButtons();

        LocalBannerAdsManager banners = Build.Object("LocalBannerAdsManager", null, typeof(LocalBannerAdsManager)).GetComponent<LocalBannerAdsManager>();
        foreach (string game in new[] { "bar-game-2", "word-seek", "cross-word" })
        {
            // The store id drops the hyphens from the game name, so "word-seek" becomes
            // "wordseek".
            banners.localAdsData.Add(new LocalBannerAdData { adUrl = "https://play.google.com/store/apps/details?id=com.example." + game.Replace("-", string.Empty), adSprite = Build.Sprite(64, 16) });
        }
    }

    /// <summary>The debug helper Test, with a button for each of its public methods.</summary>
    private static void TestButtons()
    {
        GameObject testObject = Build.UI("Test", null, new Vector2(0, 0), new Vector2(720, 100), typeof(Canvas), typeof(Test));
        Test test = testObject.GetComponent<Test>();
        // Each listener is stored with a fixed int argument (2, 2 and 1 here) that is passed to
        // the Test method on every click.
        UnityEditor.Events.UnityEventTools.AddIntPersistentListener(Build.Button("Test_WinPanelWithCrown", testObject.transform, null).onClick, test.CreateWinPanelWithCrown, 2);
        UnityEditor.Events.UnityEventTools.AddIntPersistentListener(Build.Button("Test_WinPanelWithoutCrown", testObject.transform, null).onClick, test.CreateWinPanelWithoutCrown, 2);
        UnityEditor.Events.UnityEventTools.AddIntPersistentListener(Build.Button("Test_WinPanelWith3StarsAndCrown", testObject.transform, null).onClick, test.CreateWinPanelWith3StarsAndCrown, 1);
        // ShowAd is wired with no argument, unlike the three panel buttons above.
        Build.Button("Test_ShowAd", testObject.transform, test.ShowAd);
    }

    /// <summary>Scales with the screen's aspect between the sizes set for 1:2, 9:16 and 3:4.</summary>
    private static void FitToScreen(GameObject go)
    {
        AspectRatioScaler scaler = go.AddComponent<AspectRatioScaler>();
        scaler.scaleAtDefaultScreenRatio = 1f;
        scaler.scaleAtThinScreenRatio = 0.85f;
        scaler.scaleAtThickScreenRatio = 1.2f;
    }

    /// <summary>
    /// The debug scene: the frame-time label with a ResetScene button, a banner spawned on Space,
    /// a picker of every drink section, and the drink debugger with its own zoom and picker.
    /// </summary>
    private static void SampleScene()
    {
        // The camera gets no CameraSizeController, so its size stays at 8 whatever the screen's
        // aspect.
        Build.Object("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera)).GetComponent<Camera>().orthographicSize = 8f;
        GameObject canvas = Build.UI("Canvas", null, new Vector2(0, 0), new Vector2(720, 1280), typeof(Canvas));

        Fps fps = Build.Object("Fps", null, typeof(Fps)).GetComponent<Fps>();
        Build.Button("ResetScene", canvas.transform, fps.ResetScene);

        SpawnBannersDebug banners = Build.Object("SpawnBannersDebug", null, typeof(SpawnBannersDebug)).GetComponent<SpawnBannersDebug>();
        List<GameObject> bannerPrefabs = new List<GameObject>();
        // Five prefabs are loaded, PrecisionBanner_1 through PrecisionBanner_5, in id order.
        for (int id = 1; id <= 5; id++) bannerPrefabs.Add(Resources.Load<GameObject>("Prefabs/PrecisionBanners/PrecisionBanner_" + id));
        Prefabs.Set(banners, "bannersPrefabs", bannerPrefabs);
        Prefabs.Set(banners, "i", 4);

        DrinksSelector selector = Build.Object("DrinksSelector", null, typeof(DrinksSelector)).GetComponent<DrinksSelector>();
        selector.dropDown = Build.UI("DrinksDropdown", canvas.transform, typeof(Image), typeof(Dropdown)).GetComponent<Dropdown>();
        // The handler gets the dropdown's new index as an int.
        Build.Wire<int>(selector.dropDown.onValueChanged, selector.OnDropDownChanged);

        GameObject debug = Build.Object("DrinkDebugController", null, typeof(ZoomAtBarController), typeof(LiquidPicker), typeof(DrinkDebugController));
        // Here the spawn point is a child of the debug object at the same local offset, not of the
        // bar.
        Build.Object("GlassSpawnPoint", debug.transform, new Vector3(0, -2.637f, 0));
        BarScenery(debug.GetComponent<ZoomAtBarController>());
        DrinkDebugController debugController = debug.GetComponent<DrinkDebugController>();
        debugController.dropdown = Build.UI("DrinkDebugDropdown", canvas.transform, typeof(Image), typeof(Dropdown)).GetComponent<Dropdown>();
        // The listener passes the dropdown itself, not the chosen index, so the handler reads the
        // selection from it.
        UnityEditor.Events.UnityEventTools.AddObjectPersistentListener<Dropdown>(debugController.dropdown.onValueChanged, debugController.OnDropdownValueChange, debugController.dropdown);
        Build.Button("FillToLines", canvas.transform, debugController.OnButtonClicked);
    }

    /// <summary>The bar and its surroundings at rest, given to the zoom that moves them; gives the bar.</summary>
    private static Transform BarScenery(ZoomAtBarController zoom)
    {
        // Depth orders the layers as seen from the camera at z -10: leaves nearest at 3, dude and
        // stuff at 4, bar at 5, sea farthest at 8.
        zoom.bar = Scenery("bar", new Vector3(0, 0, 5), new Vector2(9, 4));
        zoom.sea = Scenery("sea", new Vector3(0, 3, 8), new Vector2(12, 4));
        zoom.topLeafes = Scenery("leaves_top", new Vector3(-2.13f, 2.07f, 3), new Vector2(3, 3));
        zoom.bottomLeafes = Scenery("leaves_bottom", new Vector3(2.88f, -1.01f, 3), new Vector2(3, 3));
        zoom.dude = Scenery("dude", new Vector3(1.92f, -0.65f, 4), new Vector2(2, 4));
        zoom.stuff = Scenery("stuff", new Vector3(-2.27f, -0.23f, 4), new Vector2(2, 2));
        // The button holder has no sprite; it only gives MenuButton a parent that the zoom can
        // move.
        zoom.buttons = Build.Object("MenuButtons", null, new Vector3(0, -4.54f, 0)).transform;
        return zoom.bar;
    }

    /// <summary>
    /// Makes a sliced sprite of the given size at a world position and gives back its transform for
    /// the zoom's fields.
    /// </summary>
    private static Transform Scenery(string name, Vector3 position, Vector2 size)
    {
        SpriteRenderer renderer = Build.Object(name, null, position, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        renderer.sprite = Build.Sprite();
        renderer.drawMode = SpriteDrawMode.Sliced;
        renderer.size = size;
        return renderer.transform;
    }

    /// <summary>A bar menu button: UIScalableButton driven by an EventTrigger, pressed event wired to the handler.</summary>
    private static void MenuButton(string name, Transform parent, Vector3 position, UnityEngine.Events.UnityAction handler)
    {
        GameObject go = Build.UI(name, parent, typeof(Image), typeof(UIScalableButton));
        go.transform.localPosition = position;
        // The scale is set back to 1 after creation, so the button keeps its own size under its
        // parent.
        go.transform.localScale = new Vector3(1, 1, 1);
        UIScalableButton button = go.GetComponent<UIScalableButton>();
        button.targetImage = go.GetComponent<Image>();
        button.releasedSprite = Build.Sprite();
        button.pressedSprite = Build.Sprite();
        Build.Wire(button.onButtonPressed, handler);
        // The EventTrigger is looked up, not added here, so it must already be on the object after
        // Build.UI and the UIScalableButton.
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        Trigger(trigger, EventTriggerType.PointerDown, button.OnPointerDown);
        Trigger(trigger, EventTriggerType.PointerUp, button.OnPointerUp);
        Trigger(trigger, EventTriggerType.PointerExit, button.OnPointerExit);
        // The label's key is "MainMenu_" plus the button name, for example "MainMenu_Start".
        Build.TranslatedText("Label", go.transform, "MainMenu_" + name);
    }

    /// <summary>
    /// Appends a new entry for one event type to the trigger's list and wires the handler to it;
    /// each call adds an entry, so repeated calls for one type add more entries.
    /// </summary>
    public static void Trigger(EventTrigger trigger, EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> handler)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        Build.Wire(entry.callback, handler);
        trigger.triggers.Add(entry);
    }
}
