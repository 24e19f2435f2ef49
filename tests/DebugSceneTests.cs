/*
 * Drives the debug scene SampleScene, the Test buttons of the bar scene and the scene helpers
 * through Play.Run script commands such as select, wait, tap, key and pour, then checks objects
 * found by name with Host.Find and lines in Play.Output, which record sounds and ads. Each test
 * starts a new game with Play.Start, Play.ToBar or Play.StartLevel, so no state passes from one
 * test to another. Several checks compare positions and angles to three decimals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The debug scene, the Test helpers of GameScene and the scene helpers.</summary>
public class DebugSceneTests
{
    /// <summary>
    /// The list follows GetComponentsInChildren order: the object's own components, then its
    /// children depth first, so index i can be compared with the i-th target line.
    /// </summary>
    private static List<Liquid> LiquidsIn(string glassName)
    {
        return new List<Liquid>(Host.Find(glassName).GetComponentsInChildren<Liquid>());
    }

    [Fact]
    public void DrinkDebuggerZoomsOnTheDrinkAndItsButtonFillsToTheLines()
    {
        Play.Start(scene: "SampleScene");
        Dropdown drinks = Host.Find("DrinkDebugDropdown").GetComponent<Dropdown>();
        Assert.Equal("water", drinks.options[0].text);
        Assert.Equal("rainbow", drinks.options[14].text);

        // Option 14 is rainbow; the 1.5 second wait lets the zoom onto Glass_2 end before
        // FillToLines is tapped.
        Play.Run("select DrinkDebugDropdown 14", "wait 1.5", "tap FillToLines");
        Assert.Contains("sound: start_game_zoom", Play.Output);
        GameObject glass = Host.Find("Glass_2(Clone)");
        Assert.Equal(1f, glass.transform.localScale.x, 3);
        List<TargetLine> lines = glass.GetComponent<DrinkTargets>().GetTargetLinesList();
        Assert.Equal(3, lines.Count);
        List<Liquid> liquids = LiquidsIn("Glass_2(Clone)");
        Assert.Equal(3, liquids.Count);
        // Each liquid must match its line in type, and its upper surface must sit at the line's
        // height.
        for (int i = 0; i < lines.Count; i++)
        {
            Assert.Equal(lines[i].liquidType, liquids[i].type);
            Assert.Equal(lines[i].transform.position.y, liquids[i].GetLiquidUpperPosition().y, 3);
        }
    }

    [Fact]
    public void DrinksSelectorBuildsThePrefilledGlass()
    {
        Play.Start(scene: "SampleScene");
        Dropdown drinks = Host.Find("DrinksDropdown").GetComponent<Dropdown>();
        // Looks the option up by text, so the test does not depend on where tonic_lime sits in the
        // list.
        int tonic = drinks.options.FindIndex(option => option.text == "tonic_lime");
        Play.Run("select DrinksDropdown " + tonic, "wait 0.5");
        List<Liquid> liquids = LiquidsIn("tonic_lime");
        Assert.Equal(2, liquids.Count);
        Assert.Equal(LiquidType.Tonic, liquids[1].type);
        Assert.True(liquids[1].GetRawHeight() > 1f);
    }

    [Fact]
    public void FpsLabelResetSceneAndSpaceBanner()
    {
        Play.Start(scene: "SampleScene");
        Play.Run("wait 0.5", "screen");
        Assert.Contains("  label 16.", Play.Output);
        Fps fps = Play.Find<Fps>();
        Play.Run("tap ResetScene", "wait 0.1");
        // Uses the overloaded ==, under which a destroyed object equals null, so this shows that
        // ResetScene destroyed the old Fps and a new scene made another.
        Assert.True(fps == null);
        Assert.NotNull(Play.Find<Fps>());

        // Space brings up the precision banner 5, which is gone again after three more seconds.
        Play.Run("key Space", "wait 0.5");
        Assert.Contains("sound: precision_banner_5", Play.Output);
        Assert.NotNull(Host.Find("PrecisionBanner_5(Clone)"));
        Play.Run("wait 3");
        Assert.Null(Host.Find("PrecisionBanner_5(Clone)"));
    }

    [Fact]
    public void TestButtonsShowWinPanelsAndAnAd()
    {
        // Each Play.ToBar starts the bar scene afresh, so Play.Output checks after it see only
        // that run.
        Play.ToBar();
        Play.Run("tap Test_ShowAd", "tap Test_WinPanelWithCrown", "wait 3");
        Assert.Contains("ads: interstitial", Play.Output);
        Assert.Contains("sound: star_2", Play.Output);
        Assert.Contains("sound: crown_in_complete_room", Play.Output);

        Play.ToBar();
        Play.Run("tap Test_WinPanelWithoutCrown", "wait 3");
        Assert.Contains("sound: star_2", Play.Output);
        Assert.DoesNotContain("crown_in_complete_room", Play.Output);

        Play.ToBar();
        Play.Run("tap Test_WinPanelWith3StarsAndCrown", "wait 3");
        Assert.Contains("sound: star_3", Play.Output);
        Assert.Equal(1, Host.Find("Glass").transform.childCount);
    }

    [Fact]
    public void GlassWobblesWhenItsMoveEnds()
    {
        Play.StartLevel(1);
        Transform glass = Host.Find("water").transform;
        // A step whose end the Lerp reaches only within rounding still ends.
        glass.GetComponent<ShakeAnimation>().animationSteps[1].endAngle = -0.7f;
        Play.Run("pour 300 1.05", "wait 1.5");
        float largestTilt = 0;
        for (int frame = 0; frame < 40; frame++)
        {
            Host.Step();
            float z = glass.localEulerAngles.z;
            // Turns the angle into a tilt to either side: 358 degrees gives min(358, 2) = 2, and 3
            // degrees gives 3.
            largestTilt = Mathf.Max(largestTilt, Mathf.Min(z, 360 - z));
        }
        Assert.True(largestTilt > 2f);
        Play.Run("wait 1");
        // Once the wobble ends, the glass is back at zero tilt.
        Assert.Equal(0f, glass.localEulerAngles.z, 3);
    }

    [Fact]
    public void SceneHelpersSetOrderLayerQueueAndScale()
    {
        // A 600 by 1200 screen, for which dude is scaled to 0.85.
        Play.Start(width: 600, height: 1200);
        Play.Run("wait 1");
        Assert.Equal(20, Host.Find("leaves_top").GetComponent<Renderer>().sortingOrder);
        Assert.Equal("Glass", Host.Find("LiquidFrame").GetComponent<Renderer>().sortingLayerName);
        Assert.Equal(0.85f, Host.Find("dude").transform.localScale.x, 3);

        Play.StartLevel(1);
        Play.Run("wait 1");
        // The liquid's material is drawn in render queue 3000.
        Assert.Equal(3000, Host.Find("water").GetComponentInChildren<Liquid>().GetComponent<MeshRenderer>().material.renderQueue);
    }
}
