using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Pouring, scoring a pour and losing, run through the start's typed commands. Levels:
/// 1 water (one line at 80 %), 3 cola (fizzy, timed), 4 milk then apple juice (two drinks),
/// 5 lime 20 % then tonic 85 % (two lines), 7 whiskey then cola.
/// </summary>
public class PourTests
{
    static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }
    static GlassFillingUpController Glass() { return Play.Find<GameController>().GetComponent<LevelController>().GetCurrentGlassObject().GetComponent<GlassFillingUpController>(); }

    // The same pour fills a glass spawned for the level and one spawned again by Restart
    // to the same height; the glass measures its width where it stands now.
    [Fact]
    public void SamePourFillsTheSameAfterRestart()
    {
        Play.StartLevel(1);
        Play.Run("pour 300 1", "wait 2");
        float first = Glass().GetLastLiquid().GetRawHeight();
        Play.Run("tap Restart", "wait 1.5", "tap Ok", "wait 1", "pour 300 1", "wait 2");
        Assert.Equal(first, Glass().GetLastLiquid().GetRawHeight(), 2);
    }

    // Still water: the drag tilts the bottle, a stream falls and the glass fills.
    [Fact]
    public void DragDownTiltsBottlePoursStreamAndFillsGlassWithStillSound()
    {
        Play.StartLevel(1);
        Liquid water = Glass().GetLastLiquid();
        Play.Run("pour 300 1");
        Assert.Contains("sound: pour_still_water_empty", Play.Output);
        // Released one frame ago: the bottle is still tipped forward (it rests at -9.7 degrees).
        Assert.InRange(Host.Find("Bottle_Water").transform.eulerAngles.z, 1f, 15f);
        Assert.NotNull(Play.Find<LiquidFallingController>());
        Assert.True(water.IsLiquidPoured());
        // The stream's triangles take each merged part's own vertices, up to the top cap's last.
        Mesh stream = Play.Find<LiquidFalling>().GetComponent<MeshFilter>().mesh;
        Assert.Equal(stream.vertices.Length - 1, System.Linq.Enumerable.Max(stream.triangles));

        Play.Run("wait 1");
        Assert.Null(Play.Find<LiquidFallingController>());
    }

    // Fizzy: cola pours with the sparkling sound and bubbles rise in the glass.
    [Fact]
    public void FizzyLiquidPoursWithSparklingSoundAndBubbles()
    {
        Play.StartLevel(3);
        Play.Run("pour 300 1");
        Assert.Contains("sound: pour_sparkling_water_empty", Play.Output);
        Assert.NotEmpty(Object.FindObjectsOfType<FizzyBubble>());

        // A column the bubbles take longer to climb than 15 spawns keeps bubbling.
        Glass().GetLastLiquid().SetRawHeight(20f);
        Play.Run("wait 11");
        Assert.NotEmpty(Object.FindObjectsOfType<FizzyBubble>());
    }

    // A liquid poured onto another one goes into a glass that is not empty.
    [Fact]
    public void SecondLiquidPoursWithTheHalfGlassSound()
    {
        Play.StartLevel(7);
        Play.Run("wait 1", "pour 300 0.5", "wait 2", "tap Button_PickLiquid_Cola", "wait 0.5", "pour 300 0.3");
        Assert.Contains("sound: pour_still_water_empty", Play.Output);
        Assert.Contains("sound: pour_sparkling_water_half", Play.Output);
    }

    // Level 4: each pour is rated, stars fill, the served drink brings the next glass
    // and the counter "2/2", and the last drink wins the level.
    [Fact]
    public void PourIsRatedServedDrinkBringsNextGlassAndLastDrinkWins()
    {
        Play.StartLevel(4);
        Play.Run("pour 300 1.5", "wait 0.6");
        Assert.Contains("sound: precision_banner_3", Play.Output);
        Assert.NotNull(Host.Find("PrecisionBanner_3(Clone)"));
        Assert.True(Host.Find("UI_Star_Progress").GetComponent<RectTransform>().sizeDelta.y > 0);

        Play.Run("wait 2.5");
        Assert.Contains("sound: monster_enjoy", Play.Output);
        Assert.Equal("2/2", Text("UI_Counter_Text"));
        Assert.Equal(0f, Host.Find("apple_juice").transform.position.x, 2);
        Assert.True(Host.Find("milk").transform.position.x < -5f);
        Assert.NotNull(Host.Find("Button_PickLiquid_Apple"));
        Assert.Null(Host.Find("UI_WinPanel(Clone)"));

        Play.Run("pour 300 1.5", "wait 2");
        Assert.Contains("sound: precision_banner_5", Play.Output);
        Assert.Contains("analytics: Level Completed Level=Level_4", Play.Output);
        Assert.NotNull(Host.Find("UI_WinPanel(Clone)"));
        Assert.Equal(2, Play.Find<StarsManager>().GetStars());
    }

    // The banner (1-5) follows how close the level ends to the line, and a one-drink level
    // turns it into 0-3 stars.
    [Theory]
    [InlineData("pour 300 1.4", 5, 3)]
    [InlineData("pour 300 1.3", 4, 2)]
    [InlineData("pour 300 1.2", 3, 1)]
    [InlineData("pour 300 1", 2, 0)]
    public void BannerAndStarsFollowHowCloseThePourEndsToTheLine(string pour, int banner, int stars)
    {
        Play.StartLevel(1);
        Play.Run(pour, "wait 3");
        for (int id = 1; id <= 5; id++)
        {
            Assert.Equal(id == banner, Play.Output.Contains("sound: precision_banner_" + id));
        }
        Assert.Equal(stars, Play.Find<StarsManager>().GetStars());
        Assert.Equal(stars >= 1, Play.Output.Contains("sound: star_progress_1"));
        Assert.NotNull(Host.Find("UI_WinPanel(Clone)"));
    }

    // Level 5: a line that is not the drink's last hides and hands over to the
    // next one without serving the drink; the next liquid picked stacks on the poured one.
    [Fact]
    public void FirstOfTwoLinesHandsOverToTheNextAndNextLiquidStacksOnTop()
    {
        Play.StartLevel(5);
        Play.Run("pour 300 0.6", "wait 2");
        Assert.Contains("sound: precision_banner_3", Play.Output);
        DrinkTargets targets = Play.Find<DrinkTargets>();
        Assert.Equal(LiquidType.Tonic, targets.GetCurrentTargetLine().liquidType);
        Assert.Equal(0f, targets.GetTargetLinesList()[0].GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1f, targets.GetTargetLinesList()[1].GetComponent<SpriteRenderer>().color.a);
        Assert.DoesNotContain("monster_enjoy", Play.Output);
        Assert.Null(Host.Find("UI_WinPanel(Clone)"));
        Assert.Null(Host.Find("UI_LosePanel(Clone)"));

        // The shine at the end of the pour has faded back to the liquid's own colour.
        Liquid lime = Glass().GetLastLiquid();
        Assert.Equal((Color)lime.GetColorData().glassLiquidBase, lime.GetComponent<MeshRenderer>().material.color);
        Play.Run("tap Button_PickLiquid_Tonic", "wait 0.5");
        Liquid tonic = Glass().GetLastLiquid();
        Assert.Equal(LiquidType.Tonic, tonic.type);
        Assert.True(lime != null && lime.IsLiquidPoured());
        Assert.Equal(lime.GetLiquidUpperPosition().y, tonic.transform.position.y, 3);
    }

    // Overflow on level 1: the glass splashes and the lose panel shows its text and the
    // too-much image; a one-drink level offers no continue with an ad.
    [Fact]
    public void OverflowSplashesAndOpensLosePanelWithItsTextAndImage()
    {
        Play.StartLevel(1);
        Play.Run("pour 300 3", "wait 2");
        Assert.True(Glass().GetComponent<OverflowSplashController>().particles.isPlaying);
        // The full glass is measured as wide at its top as below.
        Assert.True(Glass().GetComponent<GlassEdge>().GetGlassWidthAtHeight(Glass().GetLastLiquid().GetLiquidUpperPosition().y) > 1f);
        Assert.Equal("Przelało się!\nSzklanka jest pełna.", Text("SubTitle_Text"));
        Assert.NotNull(Host.Find("TooMuch_Image"));
        Assert.Null(Host.Find("TooSlow_Image"));
        Assert.Null(Host.Find("WrongLiquid_Image"));
        Assert.NotNull(Host.Find("PanelWithoutAdButton"));
        Assert.Null(Host.Find("PanelWithAdButton"));
        Assert.False(Host.Find("UI_Pause_Button").GetComponent<Button>().interactable);
    }

    // Each other lose reason, with its own text and image.
    [Theory]
    [InlineData(1, "pour 60 5.4", "Za dużo!\nNalewaj ostrożniej.", "TooMuch_Image")]
    [InlineData(1, "pour 300 0.1", "Za mało!\nDolej do kreski.", "TooSlow_Image")]
    [InlineData(5, "wait 1|tap Button_PickLiquid_Tonic|wait 0.5|pour 300 1", "To nie ten napój!\nSprawdź zamówienie.", "WrongLiquid_Image")]
    [InlineData(3, "wait 31", "Za wolno!\nKlient nie doczekał się napoju.", "TooSlow_Image")]
    public void EachLoseReasonShowsItsTextAndImage(int level, string commands, string text, string image)
    {
        Play.StartLevel(level);
        Play.Run(commands.Split('|'));
        Play.Run("wait 3");
        Assert.Equal(text, Text("SubTitle_Text"));
        foreach (string name in new[] { "TooMuch_Image", "TooSlow_Image", "WrongLiquid_Image" })
        {
            Assert.Equal(name == image, Host.Find(name) != null);
        }
    }

    // On a level of two drinks the continue-with-ad buttons show, but not once that drink
    // has been retried.
    [Fact]
    public void ContinueWithAdShowsOnTwoDrinkLevelUntilTheDrinkIsRetried()
    {
        Play.StartLevel(4);
        Play.Run("pour 300 0.1", "wait 3");
        Assert.NotNull(Host.Find("ContinueAd_Button"));
        Assert.Null(Host.Find("PanelWithoutAdButton"));

        Play.Run("tap ContinueAd_Button", "wait 2", "pour 300 0.1", "wait 3");
        Assert.Equal("Za mało!\nDolej do kreski.", Text("SubTitle_Text"));
        Assert.Null(Host.Find("ContinueAd_Button"));
        Assert.NotNull(Host.Find("PanelWithoutAdButton"));
    }
}
