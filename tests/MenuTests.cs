/*
 * Drives the bar menu through typed commands and checks both what the scene shows and what was
 * written to disk. Each test seeds a save folder with ToBarOn or Play.StartLevel, then runs taps,
 * key presses and waits in order; each wait lets a panel animation or scene load finish before the
 * next assertion. Saved reads the player file back, so settings are checked as stored. Play.Output
 * collects the printed sound, url and quit lines that several tests count or search.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The bar menu: level picker, options, privacy menu and the back key.</summary>
public class MenuTests
{
    /// <summary>
    /// Returns the text of the nth object with that name, so a repeated label such as a level
    /// number can be picked by position.
    /// </summary>
    static string Text(string name, int n = 1) { return Host.Find(name, n).GetComponent<Text>().text; }
    /// <summary>
    /// Reads the player file from the current data folder rather than the in-memory data, so a
    /// passing assert proves the value was saved.
    /// </summary>
    static PlayerData Saved() { return CryptedFileSaver.LoadFileWithBinaryFormater<PlayerData>(Application.persistentDataPath + "/playerData.dat"); }

    /// <summary>
    /// Counts active objects with exactly this name; prefab clones share one name, so this gives
    /// how many panels of one kind are shown.
    /// </summary>
    static int CountActive(string name)
    {
        int count = 0;
        foreach (GameObject go in Host.ActiveObjects()) if (go.name == name) count++;
        return count;
    }

    /// <summary>Starts on the bar of a player who won the levels below the given one.</summary>
    static void ToBarOn(int level)
    {
        // SeedProgress writes the save into a fresh folder and Start launches the game on it; the
        // wait lets loading reach the bar.
        Play.Start(Play.SeedProgress(level));
        Play.Run("wait 1");
    }

    [Fact]
    public void LevelPickerShowsWorldLevelsAndTotalsClosesAndPicksALevel()
    {
        ToBarOn(4);
        Play.Run("tap Levels", "wait 1");
        Assert.Equal("Świat 1", Text("World_Text"));
        // Levels 1 to 3 are seeded with 3 stars and a crown each: 3 × 3 = 9 stars of 20 × 3 = 60,
        // and 3 of 20 crowns, matching the 4 open and 16 locked panels below.
        Assert.Equal("9/60", Text("Stars_Text"));
        Assert.Equal("3/20", Text("Crowns_Text"));
        Assert.Equal(4, CountActive("UI_LevelPanel(Clone)"));
        Assert.Equal(16, CountActive("UI_LockedLevelPanel(Clone)"));
        Assert.Equal("2", Text("Level_Text", 2));
        // The third panel is a won level and shows its crown; the fourth, the current level, is
        // not won yet and hides it.
        Assert.True(Host.Find("Crown", 3).GetComponent<Image>().enabled);
        Assert.False(Host.Find("Crown", 4).GetComponent<Image>().enabled);
        Assert.Null(Host.Find("UI_NewLevelsSoon(Clone)"));
        Play.Run("tap Close", "wait 1");
        Assert.Null(Host.Find("World_Text"));

        // Picking level 2 closes the picker and swaps level 4's milk on the bar for level 2's
        // orange juice.
        Play.Run("tap Levels", "wait 1", "tap UI_LevelPanel(Clone) 2", "wait 1");
        Assert.Null(Host.Find("World_Text"));
        Assert.NotNull(Host.Find("orange_juice"));
        Assert.Null(Host.Find("milk"));
        Play.Run("tap Start", "wait 1.5");
        Assert.NotNull(Host.Find("Button_PickLiquid_Orange"));
        Assert.NotNull(Host.Find("UI_Tutorial_2(Clone)"));
    }

    [Fact]
    public void OptionsTogglesAreSavedAndObeyedFacebookPrivacyAndCloseWork()
    {
        ToBarOn(1);
        // Both toggles are pressed off here, so the taps that follow should print no sound lines.
        Play.Run("tap Options", "wait 1", "tap Sound", "tap Music");
        Assert.False(Saved().sound);
        Assert.False(Saved().music);
        AudioSource music = AudioController.instance.GetBackground().GetComponent<AudioSource>();
        Assert.False(music.isPlaying);
        // Split yields one more piece than there are matches, so equal piece counts before and
        // after mean no sound played in between.
        int sounds = Play.Output.Split("sound: ").Length;
        Play.Run("tap Facebook", "tap Privacy", "wait 1");
        Assert.Equal(sounds, Play.Output.Split("sound: ").Length);
        Assert.Contains("open url: https://www.facebook.com/ExampleStudio-000000000000000?fref=ts", Play.Output);
        Assert.NotNull(Host.Find("RODO_Privacy_Menu(Clone)"));
        Play.Run("tap Close 2", "wait 1", "tap Close", "wait 1");
        Assert.Null(Host.Find("UI_OptionsPanel(Clone)"));

        // A new run keeps both off: the music is silent, and the options show them off.
        Play.Start(Application.persistentDataPath);
        // This start reads the same folder, so the saved sound and music settings apply from the
        // first frame.
        Play.Run("wait 1", "tap Options", "wait 1");
        music = AudioController.instance.GetBackground().GetComponent<AudioSource>();
        Assert.True(music.mute || !music.isPlaying);
        UIOptionsPanel options = Play.Find<UIOptionsPanel>();
        Assert.Equal(options.soundButton.onInactive, options.soundButton.targetImage.sprite);
        Play.Run("tap Music", "tap Sound");
        Assert.True(music.isPlaying && !music.mute);
        Assert.True(Saved().sound && Saved().music);
        // With sound on again, Close must add exactly one button sound.
        sounds = Play.Output.Split("sound: button").Length;
        Play.Run("tap Close", "wait 1");
        Assert.Equal(sounds + 1, Play.Output.Split("sound: button").Length);

        // A sound played at an object stays in the pool when that object is destroyed.
        GameObject holder = new GameObject("holder");
        AudioController.instance.Play("countdown", holder);
        Object.Destroy(holder);
        Play.Run("wait 0.1");
        // Exist is asked after StopAllSounds, so the pooled source must outlive both its destroyed
        // holder and the stop.
        AudioController.instance.StopAllSounds();
        Assert.NotNull(AudioController.instance.Exist("countdown"));
    }

    [Fact]
    public void PrivacyMenuOpensPolicyCancelsConsentAndShowsConsentPanelAgain()
    {
        ToBarOn(1);
        // The second match of Privacy is the button inside the privacy menu, which opens the
        // policy link.
        Play.Run("tap Options", "wait 1", "tap Privacy", "wait 1", "tap Privacy 2");
        Assert.Contains("open url: http://games.example/MTMPrivacyPolicy/policy.html", Play.Output);
        // The second Close belongs to the privacy menu; closing it leaves the options panel under
        // it open.
        Play.Run("tap Close 2", "wait 1");
        Assert.Null(Host.Find("RODO_Privacy_Menu(Clone)"));
        Assert.NotNull(Host.Find("UI_OptionsPanel(Clone)"));

        // After cancelling, the success panel shows first, the consent info panel appears about a
        // second later, and the success panel is gone a second after that; the waits check this
        // order.
        Play.Run("tap Privacy", "wait 1", "tap CancelConsent", "wait 0.5");
        Assert.False(Saved().RODOAccepted);
        Assert.NotNull(Host.Find("RODO_CancelConsent_Sucessfully(Clone)"));
        Assert.Null(Host.Find("RODO_Info(Clone)"));
        Play.Run("wait 1");
        Assert.NotNull(Host.Find("RODO_Info(Clone)"));
        Assert.Null(Host.Find("RODO_Privacy_Menu(Clone)"));
        Play.Run("wait 1");
        Assert.Null(Host.Find("RODO_CancelConsent_Sucessfully(Clone)"));
    }

    [Fact]
    public void BackKeyClosesNewestPanelFirstAndQuitsOnBarMenu()
    {
        ToBarOn(1);
        // Escape closes only the newest panel, so the privacy menu goes first and options second.
        Play.Run("tap Options", "wait 1", "tap Privacy", "wait 1", "key Escape", "wait 1");
        Assert.Null(Host.Find("RODO_Privacy_Menu(Clone)"));
        Assert.NotNull(Host.Find("UI_OptionsPanel(Clone)"));
        Play.Run("key Escape", "wait 1");
        Assert.Null(Host.Find("UI_OptionsPanel(Clone)"));
        Play.Run("tap Levels", "wait 1", "key Escape", "wait 1");
        Assert.Null(Host.Find("World_Text"));
        // Escape that closes the picker must not quit; the next Escape, on the bar with no panel
        // open, prints quit.
        Assert.False(Engine.QuitRequested);
        Play.Run("key Escape");
        // Carriage returns are dropped so the check holds whichever line ending the output uses.
        Assert.Contains("\nquit", Play.Output.Replace("\r", ""));
    }

    [Fact]
    public void BackKeyDuringPlayDoesNotQuit()
    {
        // During a level Escape neither quits nor leaves the level, so level 4's milk button
        // stays.
        Play.StartLevel(4);
        Play.Run("key Escape", "wait 0.5");
        Assert.False(Engine.QuitRequested);
        Assert.NotNull(Host.Find("Button_PickLiquid_Milk"));
    }
}
