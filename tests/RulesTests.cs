using System;
using UnityEngine;
using Spine.Unity;
using Xunit;

/// <summary>
/// The timer and crown, texts, saved state across a restart, the move-finger hint, screen fitting
/// and glass addons, run through the start's typed commands.
/// </summary>
public class RulesTests
{
    // Level 3: time 30, excellent_time 20; the timer starts when the tutorial's Ok is tapped,
    // and StartLevel returns 0.5 s later.
    [Fact]
    public void TimerDropsTheCrownPlaysTheCountdownAndLosesTooSlow()
    {
        Play.StartLevel(3);
        Transform crownPin = Host.Find("UI_Crown_Pin").transform;

        Play.Run("wait 19");
        Assert.Equal(1f, crownPin.localScale.x);
        Play.Run("wait 1");
        Assert.Equal(0f, crownPin.localScale.x, 3);

        Play.Run("wait 5");
        Assert.DoesNotContain("sound: countdown", Play.Output);
        Play.Run("wait 1");
        Assert.Contains("sound: countdown", Play.Output);
        Assert.Null(Host.Find("UI_LosePanel(Clone)"));

        Play.Run("wait 4.5", "screen");
        Assert.Contains("text SubTitle_Text: Za wolno!\\nKlient nie doczekał się napoju.", Play.Output);
    }

    // A level served after its excellent time is won without the crown, and saved so.
    [Fact]
    public void LevelServedAfterTheExcellentTimeIsWonWithoutTheCrown()
    {
        Play.StartLevel(3);
        Play.Run("wait 20", "pour 300 1.5", "wait 4", "screen");
        Assert.Contains("text Title: Brawo!", Play.Output);
        Assert.DoesNotContain("crown_in_complete_room", Play.Output);
        Assert.False(new ProgressManager().GetLevel(3).HaveCrown);
    }

    // Levels 1 and 2 carry no time limit.
    [Fact]
    public void TimerDoesNotRunOnLevelTwo()
    {
        Play.StartLevel(2);
        Play.Run("wait 35");
        Assert.DoesNotContain("sound: countdown", Play.Output);
        Assert.Null(Host.Find("UI_LosePanel(Clone)"));
    }

    // A level started again from the menu must count on one timer, the one
    // LevelController saves at each drink and Continue puts back.
    [Fact]
    public void LevelStartedAgainFromTheMenuHasOneTimer()
    {
        Play.StartLevel(4);
        Play.Run("wait 2", "tap UI_Pause_Button", "wait 1", "tap Menu", "wait 3", "tap Start", "wait 3");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<TimeCounter>());
    }

    // '<br>' (consent text), '^' (world label) and '#' (tutorial) as the player sees them.
    [Fact]
    public void TextsComeFromThePolishFileWithTheirMarkersTurnedIntoBreaksAndSpaces()
    {
        Play.Start();
        Play.Run("wait 1", "screen");
        Assert.Contains("text MainTextField: Szanujemy Twoją prywatność.\\nZanim zaczniesz grać, potrzebujemy Twojej zgody " +
            "na przetwarzanie danych (RODO).\\nMożesz ją wycofać w opcjach gry.", Play.Output);

        Play.Run("tap Agree", "wait 1", "tap Agree", "wait 1", "tap Levels", "wait 1", "screen");
        Assert.Contains("text World_Text: Świat 1", Play.Output);

        Play.Run("tap Close", "wait 1", "tap Start", "wait 1.5", "screen");
        Assert.Contains("text Tutorial_Text: Przytrzymaj palec na ekranie\\ni przesuń w dół, aby nalewać.", Play.Output);

        foreach (string line in Play.Output.Split('\n'))
        {
            if (!line.StartsWith("  text ")) continue;
            Assert.DoesNotContain("#", line);
            Assert.DoesNotContain("^", line);
            Assert.DoesNotContain("<br>", line);
        }
    }

    // Consent, level progress and the sound setting survive a new process on the same data.
    [Fact]
    public void ProgressConsentAndSettingsSurviveARestart()
    {
        string folder = Play.NewDataFolder();
        Play.ToBar(folder);
        Play.Run("tap Start", "wait 1.5", "tap Ok", "wait 0.5", "pour 300 1.3", "wait 4", "tap Menu", "wait 2",
            "tap Options", "wait 1", "tap Sound", "wait 1");

        Play.Start(folder);
        Play.Run("wait 1", "tap Levels", "wait 1", "screen");
        Assert.Null(Host.Find("RODO_Info(Clone)"));
        Assert.NotNull(Host.Find("orange_juice"));
        Assert.Contains("text Stars_Text: 2/60", Play.Output);
        Assert.Contains("text Crowns_Text: 1/20", Play.Output);
        Assert.DoesNotContain("sound: button", Play.Output);
    }

    // On level 1 the hint shows while a bottle waits and no panel is open; one downward
    // drag (here while paused) removes it for good.
    [Fact]
    public void MoveFingerHintShowsOnLevelOneUntilTheFirstDownwardDrag()
    {
        Play.ToBar();
        Assert.Equal(0f, HintAlpha());
        Play.Run("tap Start", "wait 1.5");
        Assert.Equal(0f, HintAlpha());
        Play.Run("tap Ok", "wait 1");
        Assert.Equal(1f, HintAlpha());
        Play.Run("tap UI_Pause_Button", "wait 1");
        Assert.Equal(0f, HintAlpha());
        Play.Run("tap Continue", "wait 1.5");
        Assert.Equal(1f, HintAlpha());

        Play.Run("tap UI_Pause_Button", "wait 1", "pour 300 0.2", "tap Continue", "wait 2");
        Assert.Null(Host.Find("UI_PausePanel(Clone)"));
        Assert.NotNull(Host.Find("Bottle_Water"));
        Assert.Equal(0f, HintAlpha());
    }

    // Leaving level 1 for level 2 removes the hint; a start on level 2 never makes one.
    [Fact]
    public void MoveFingerHintIsRemovedOnOtherLevels()
    {
        Play.ToBar();
        Play.Run("tap Start", "wait 1.5", "tap Ok", "wait 0.5", "pour 300 1", "wait 4", "tap NextLevel", "wait 2");
        Assert.NotNull(Host.Find("orange_juice"));
        Assert.Null(Host.Find("UI_MoveFingerReminder(Clone)"));
        Assert.Null(Play.Find<MoveFingerReminder>());

        Play.StartLevel(2);
        Assert.Null(Host.Find("UI_MoveFingerReminder(Clone)"));
        Assert.Null(Play.Find<MoveFingerReminder>());
    }

    private static float HintAlpha()
    {
        return Host.Find("MoveFinger_Animation").GetComponent<SkeletonGraphic>().color.a;
    }

    // A thin screen (sizes interpolated toward thinSize 9.3) and a 3:4 one (thickSize 8).
    [Theory]
    [InlineData(1080, 2240, 9.3f)]
    [InlineData(960, 1280, 8f)]
    public void CameraAndCanvasFollowTheScreen(int width, int height, float cameraSize)
    {
        Play.Start(null, "Loading", width, height);
        Play.Run("wait 1");
        Assert.Equal(cameraSize, Camera.main.orthographicSize, 3);

        float worldWidth = 2 * cameraSize * width / height;
        RectTransform canvas = (RectTransform)Host.Find("Canvas_Buttons").transform;
        Assert.Equal(worldWidth * 100, canvas.sizeDelta.x, 1);
        Assert.Equal(2 * cameraSize * 100, canvas.sizeDelta.y, 1);
        Assert.Equal(-worldWidth / 2, canvas.position.x, 3);
        Assert.Equal(cameraSize, canvas.position.y, 3);
        CanvasWorldSpaceResize resize = Play.Find<CanvasWorldSpaceResize>();
        Assert.Equal(width / 720f, resize.scale.x, 3);
        Assert.Equal(height / 1280f, resize.scale.y, 3);
    }

    // Level 11: apple_juice (border 0, straw 1), tonic_lime (2, 1), milk (0, 0); the glass
    // prefab's selectors hold Lemon, Orange and StrawRed, StrawBlue.
    [Fact]
    public void EachGlassGetsTheBorderAndStrawItsDrinkNames()
    {
        Play.Start(Play.SeedProgress(11));
        Play.Run("wait 1");
        Assert.Equal(new[] { "", "StrawRed(Clone)" }, Addons("apple_juice"));
        Assert.Equal(new[] { "Orange(Clone)", "StrawRed(Clone)" }, Addons("tonic_lime"));
        Assert.Equal(new[] { "", "" }, Addons("milk"));
    }

    private static string[] Addons(string drink)
    {
        Transform glass = Host.Find(drink).transform;
        return new[] { Children(glass.FindDeepChild("GlassBorderAddon")), Children(glass.FindDeepChild("GlassStrawAddon")) };
    }

    private static string Children(Transform parent)
    {
        string names = string.Empty;
        foreach (Transform child in parent) names += (names.Length > 0 ? "," : string.Empty) + child.name;
        return names;
    }
}
