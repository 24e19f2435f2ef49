using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Launch, consent, starting a level, the tutorial and picking a liquid, run through the start's
/// typed commands.
/// </summary>
public class StartTests
{
    static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }
    static bool AdsStarted() { return Play.Find<AdsController>().IsInterstitialAdLoaded(); }

    /// <summary>A HUD piece is shown when it stands where its prefab places it (hidden ones are moved off).</summary>
    static bool Shown(string name)
    {
        Vector3 layout = Resources.Load<GameObject>("Prefabs/" + name).transform.localPosition;
        return (Host.Find(name).transform.localPosition - layout).magnitude < 1f;
    }

    /// <summary>Starts on a seeded level and taps Start; the tutorial (levels 1-3) is left open.</summary>
    static string TapStartOn(int level)
    {
        string folder = Play.SeedProgress(level);
        Play.Start(folder);
        Play.Run("wait 1", "tap Start", "wait 2");
        return folder;
    }

    // First run: GameScene after 0.5 s, music, level 1's glass, the consent panel's text.
    [Fact]
    public void LaunchOpensGameSceneWithMusicGlassAndConsentPanel()
    {
        Play.Start();
        Play.Run("wait 0.45");
        Assert.DoesNotContain("scene: GameScene", Play.Output);
        Play.Run("wait 0.1");
        Assert.Contains("scene: GameScene", Play.Output);
        Assert.Contains("sound: msc_background", Play.Output);
        Assert.NotNull(Host.Find("water"));

        Play.Run("wait 1");
        Assert.StartsWith("Szanujemy Twoją prywatność.", Text("MainTextField"));
        Assert.Equal("1 / 2", Text("Counter"));
        Assert.False(AdsStarted());
        Assert.DoesNotContain("On Initialize Cluify", Play.Output);
    }

    // Consent given earlier: no panel, ads and Cluify start, the saved level's glasses stand.
    [Fact]
    public void LaunchWithConsentGivenStartsAdsAndCluifyOnTheSavedLevel()
    {
        Play.Start(Play.SeedProgress(4));
        Play.Run("wait 1.5");
        Assert.Null(Host.Find("RODO_Info(Clone)"));
        Assert.True(AdsStarted());
        Assert.Contains("On Initialize Cluify", Play.Output);
        Assert.NotNull(Host.Find("milk"));
        Assert.NotNull(Host.Find("apple_juice"));
        Assert.Null(Host.Find("water"));
    }

    // The first Agree only turns the counter; the second saves consent, starts the services
    // and closes the panel, which then stays away on the next start.
    [Fact]
    public void ConsentAgreeTwiceSavesConsentStartsServicesAndClosesPanel()
    {
        string folder = Play.NewDataFolder();
        Play.Start(folder);
        Play.Run("wait 1", "tap Agree", "wait 1");
        Assert.Equal("2 / 2", Text("Counter"));
        Assert.False(AdsStarted());

        Play.Run("tap Agree", "wait 1");
        Assert.Null(Host.Find("RODO_Info(Clone)"));
        Assert.True(AdsStarted());
        Assert.Contains("On Initialize Cluify", Play.Output);

        Play.Start(folder);
        Play.Run("wait 1.5");
        Assert.Null(Host.Find("RODO_Info(Clone)"));
        Assert.True(AdsStarted());
    }

    // The back key is taken by the panel and does nothing (the bar behind it would quit);
    // Disagree quits.
    [Fact]
    public void ConsentIgnoresBackAndDisagreeQuits()
    {
        Play.Start();
        Play.Run("wait 1", "key Escape", "wait 0.5");
        Assert.False(Engine.QuitRequested);
        Assert.Equal("1 / 2", Text("Counter"));

        Play.Run("tap Disagree");
        Assert.True(Engine.QuitRequested);
    }

    // Level 3 (cola, timed, with a tutorial).
    [Fact]
    public void StartZoomsToBarShowsLevelPiecesSelectsFirstLiquidAndOpensTutorial()
    {
        TapStartOn(3);
        Assert.Contains("sound: start_game_zoom", Play.Output);
        Assert.True(Play.Find<ZoomAtBarController>().IsZoomAtBar());

        Assert.NotNull(Host.Find("Button_PickLiquid_Cola"));
        BottleController bottle = Host.Find("Bottle_Cola").GetComponent<BottleController>();
        Assert.Equal(bottle.endPosition, bottle.transform.position);
        Assert.Equal("1/1", Text("UI_Counter_Text"));
        Assert.True(Host.Find("UI_Pause_Button").GetComponent<Button>().interactable);
        Assert.True(Shown("UI_StarsPanel") && Shown("UI_DrinkCounter") && Shown("UI_Pause_Button") && Shown("UI_Bar_Timer"));
        TargetLine line = Play.Find<TargetLine>();
        Assert.Equal(LiquidType.Cola, line.liquidType);
        Assert.Equal(1f, line.GetComponent<SpriteRenderer>().color.a);

        // The ordered liquid is selected: its button zoomed in, its layer waiting in the glass.
        Assert.Equal(1f, Host.Find("Button_PickLiquid_Cola").transform.localScale.x, 3);
        Assert.Equal(LiquidType.Cola, Play.Find<GlassFillingUpController>().GetLastLiquid().type);

        Assert.NotNull(Host.Find("UI_Tutorial_3(Clone)"));
        Play.Run("wait 2");
        Assert.Equal(30f, Play.Find<TimeCounter>().GetCurrentTime());
    }

    // Ok closes the tutorial, saves tutorial progress and lets the timer and the bottles go.
    [Fact]
    public void TutorialOkClosesItSavesProgressAndLetsTimerRun()
    {
        string folder = TapStartOn(3);
        Play.Run("tap Ok", "wait 1");
        Assert.Null(Host.Find("UI_Tutorial_3(Clone)"));
        Assert.InRange(Play.Find<TimeCounter>().GetCurrentTime(), 28.5f, 29.5f);
        Play.Run("pour 300 0.5");
        Assert.Contains("sound: pour_sparkling_water_empty", Play.Output);

        Play.Start(folder);
        Assert.Equal(1, UserPreferences.instance.playerData.tutorialProgress);
    }

    // Level 5 (lime then tonic): picking tonic zooms its button, swaps the bottles and
    // puts a tonic layer in place of the waiting lime one.
    [Fact]
    public void PickLiquidZoomsButtonSwapsBottlesAndPutsNewLayerInGlass()
    {
        Play.StartLevel(5);
        Play.Run("wait 1", "tap Button_PickLiquid_Tonic", "wait 0.5");
        Assert.Contains("sound: pick_drink", Play.Output);
        Assert.Equal(1f, Host.Find("Button_PickLiquid_Tonic").transform.localScale.x, 3);
        Assert.Equal(0.84f, Host.Find("Button_PickLiquid_Lime").transform.localScale.x, 3);

        BottleController tonic = Host.Find("Bottle_Tonic").GetComponent<BottleController>();
        BottleController lime = Host.Find("Bottle_Lime").GetComponent<BottleController>();
        Assert.Equal(tonic.endPosition, tonic.transform.position);
        Assert.Equal(lime.startPosition, lime.transform.position);

        Liquid[] layers = Object.FindObjectsOfType<Liquid>();
        Assert.Single(layers);
        Assert.Equal(LiquidType.Tonic, layers[0].type);
        Assert.False(layers[0].IsLiquidPoured());
    }
}
