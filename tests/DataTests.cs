/*
 * Checks the game's data classes without a scene: level progress and unlocking in ProgressManager,
 * the INI-style colour tables behind LiquidColorsDataManager and ButtonsColorsDataManager, the
 * text markers of LanguageController, and the saving of UserPreferences player data. Tests that
 * swap a shipped data file register their own text under the same Resources path after
 * Play.NewWorld and before they make the object that reads it, so the object sees the test text.
 * The saving test gives each world one data folder, so a later world reads what an earlier one
 * wrote.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules of the game's data: progress, colours, texts and saved player data.</summary>
public class DataTests
{
    [Fact]
    public void ProgressReadsLevelsIntoWorldsAndUnlocksAfterPlay()
    {
        Play.NewWorld();
        ProgressManager progress = new ProgressManager();
        // The shipped levels file gives 20 levels, all in world 1, and at the start only level 1
        // is open.
        Assert.Equal(20, progress.GetMaxLevelId());
        Assert.Equal(1, progress.GetMaxWorldId());
        Assert.Equal(20, progress.GetLevelsInWorlds(1).Count);
        Assert.Equal(20, progress.GetLevel(20).WorldLevelId);
        Assert.False(progress.GetLevel(1).IsLocked);
        Assert.True(progress.GetLevel(2).IsLocked);
        Assert.Equal(1, progress.GetLastUnlockedLevel().AbsoluteLevelId);

        // Arguments are level id, stars and crown, as the next test shows; finishing level 1 opens
        // level 2 and nothing further.
        progress.SetAndSaveLevelProgress(1, 2, false);
        Assert.False(progress.GetLevel(2).IsLocked);
        Assert.True(progress.GetLevel(3).IsLocked);
        Assert.Equal(2, progress.GetLastUnlockedLevel().AbsoluteLevelId);

        // A last world that is only partly filled counts too.
        Play.NewWorld();
        string levels = "";
        // 25 levels exceed the 20 that filled exactly one world above, so the five left over must
        // still count as a second world.
        for (int level = 1; level <= 25; level++) levels += "[level_" + level + "]\norder_1 = water\n";
        Engine.RegisterResource("DataFiles/levels", () => new TextAsset(levels));
        Assert.Equal(2, new ProgressManager().GetMaxWorldId());
    }

    [Fact]
    public void StarsAndCrownOnlyImproveAndAreSaved()
    {
        Play.NewWorld();
        ProgressManager progress = new ProgressManager();
        progress.SetAndSaveLevelProgress(1, 2, true);
        // A worse result, 1 star and no crown, keeps the earlier 2 stars and the crown.
        progress.SetAndSaveLevelProgress(1, 1, false);
        Assert.Equal(2, progress.GetLevel(1).Stars);
        Assert.True(progress.GetLevel(1).HaveCrown);
        // Asking for 5 stars stores 3, so stars stop at 3.
        progress.SetAndSaveLevelProgress(1, 5, false);
        Assert.Equal(3, progress.GetLevel(1).Stars);

        // A fresh manager reads back only what SetAndSaveLevelProgress saved, so these asserts
        // show the saved state.
        ProgressManager readBack = new ProgressManager();
        Assert.Equal(3, readBack.GetLevel(1).Stars);
        Assert.True(readBack.GetLevel(1).HaveCrown);
        Assert.True(readBack.GetLevel(1).PlayedThisLevel);
        Assert.False(readBack.GetLevel(2).IsLocked);
        Assert.Equal(1, readBack.GetLevel(20).WorldId);
        // The constructor moves the player on to the opened level.
        Assert.Equal(2, UserPreferences.instance.playerData.progress);
    }

    [Fact]
    public void ColoursLeaveOutEntriesWithMissingSectionKeyOrBadColour()
    {
        Play.NewWorld();
        // Water points to the complete section blue; Cola has no color key; Orange points to bad,
        // whose liquid_line is not a colour; Apple names a section that does not exist; Milk has
        // no section. Only Water should give data.
        Engine.RegisterResource("DataFiles/liquids_colors", () => new TextAsset(
            "[Water]\ncolor=blue\n[Cola]\nshade=brown\n[Orange]\ncolor=bad\n[Apple]\ncolor=nowhere\n" +
            "[blue]\n" + Palette("#0000FF") + "[bad]\n" + Palette("#0000FF").Replace("liquid_line=#0000FF", "liquid_line=#XYZ")));
        LiquidColorsDataManager colours = new LiquidColorsDataManager();
        // #0000FF is read with full alpha, giving 0, 0, 255, 255.
        Assert.Equal(new Color32(0, 0, 255, 255), colours.GetColorDataForLiquid(LiquidType.Water).bottleLiquid);
        Assert.Null(colours.GetColorDataForLiquid(LiquidType.Cola));
        Assert.Null(colours.GetColorDataForLiquid(LiquidType.Orange));
        Assert.Null(colours.GetColorDataForLiquid(LiquidType.Apple));
        Assert.Null(colours.GetColorDataForLiquid(LiquidType.Milk));
    }

    /// <summary>
    /// Gives the ten keys of a colour section, each set to the same colour, which the loader
    /// accepts as complete.
    /// </summary>
    private static string Palette(string colour)
    {
        string text = string.Empty;
        foreach (string key in new[] { "bottle_liquid", "falling_liquid_background", "falling_liquid_foreground", "glass_liquid_base",
            "glass_liquid_brighter", "glass_liquid_brightest", "glass_liquid_base_shine", "glass_liquid_brighter_shine",
            "glass_liquid_brightest_shine", "liquid_line" })
        {
            text += key + "=" + colour + "\n";
        }
        return text;
    }

    [Fact]
    public void ButtonColoursLeaveOutEntriesWithMissingSectionKeyOrBadColour()
    {
        Play.NewWorld();
        // Water has both keys; Cola lacks icon; Orange points to badbg, whose color_clicked is not
        // a colour; Apple points to the missing section none.
        Engine.RegisterResource("DataFiles/buttons_colors", () => new TextAsset(
            "[Water]\nbackground=bg\nicon=ic\n[Cola]\nbackground=bg\n[Orange]\nbackground=badbg\nicon=ic\n[Apple]\nbackground=none\nicon=ic\n" +
            "[bg]\nimage_path=blue\ncolor_clicked=#FF0000\n[badbg]\nimage_path=blue\ncolor_clicked=red-ish\n[ic]\nimage_path=water\n"));
        ButtonsColorsDataManager buttons = new ButtonsColorsDataManager();
        ButtonColorsData water = buttons.GetColorDataForButton(LiquidType.Water);
        // The image_path values get folder prefixes: blue becomes
        // Images/BottleButtonsBackground/blue and water becomes Images/BottleIcons/water.
        Assert.Equal("Images/BottleButtonsBackground/blue", water.backgroundImagePath);
        Assert.Equal("Images/BottleIcons/water", water.iconImagePath);
        // The clicked icon colour comes from color_clicked in the background section, #FF0000,
        // which equals Color.red.
        Assert.Equal((Color32)Color.red, water.iconColorClicked);
        Assert.Null(buttons.GetColorDataForButton(LiquidType.Cola));
        Assert.Null(buttons.GetColorDataForButton(LiquidType.Orange));
        Assert.Null(buttons.GetColorDataForButton(LiquidType.Apple));
    }

    [Fact]
    public void EveryLiquidOfTheShippedDrinksHasColoursAndButtons()
    {
        Play.NewWorld();
        LiquidColorsDataManager colours = new LiquidColorsDataManager();
        ButtonsColorsDataManager buttons = new ButtonsColorsDataManager();
        // Reads the shipped drinks file, in which each drink lists its liquids under liquid_1,
        // liquid_2 and so on.
        INIParser drinks = new INIParser();
        drinks.Open(Resources.Load<TextAsset>("DataFiles/drinks"));
        List<string> sections = drinks.GetSections();
        Assert.NotEmpty(sections);
        foreach (string drink in sections)
        {
            // Stops at the first missing liquid_i, so the numbering must have no gaps for later
            // liquids to be checked.
            for (int i = 1; drinks.IsKeyExists(drink, "liquid_" + i); i++)
            {
                LiquidType type = LiquidTypes.GetLiquidType(drinks.ReadValue(drink, "liquid_" + i, string.Empty));
                Assert.NotEqual(LiquidType.Null, type);
                Assert.NotNull(colours.GetColorDataForLiquid(type));
                Assert.NotNull(buttons.GetColorDataForButton(type));
            }
        }
    }

    [Fact]
    public void TextsTurnTheirMarkersIntoBreaksAndSpaces()
    {
        Play.NewWorld();
        // Replaces the Polish strings file, which LanguageController.instance reads in this world.
        Engine.RegisterResource("Languages/Strings_Polish", () => new TextAsset("[Greeting]\ntext=Dzień^dobry#barman<br>!\n"));
        LanguageController texts = LanguageController.instance;
        // Here only # becomes a line break; ^ and <br> stay.
        Assert.Equal("Dzień^dobry\nbarman<br>!", texts.GetStringWithNewLines("Greeting"));
        // Here only ^ becomes a space.
        Assert.Equal("Dzień dobry#barman<br>!", texts.GetStringWithSpaces("Greeting"));
        // Both the # and ^ substitutions are applied together.
        Assert.Equal("Dzień dobry\nbarman<br>!", texts.GetStringWithNewLinesAndSpaces("Greeting"));
        // The rich form turns only <br> into a line break.
        Assert.Equal("Dzień^dobry#barman\n!", texts.GetRichString("Greeting"));
        // A key with no section gives an empty string, not null.
        Assert.Equal(string.Empty, texts.GetString("Missing"));
    }

    [Fact]
    public void PlayerDataIsSavedAndReadBackAndADamagedFileStartsAnew()
    {
        // The world made with this folder keeps playerData.dat in it, so the next world on the
        // same folder reads the saved file.
        string folder = Play.NewDataFolder();
        Play.NewWorld(folder);
        UserPreferences.instance.playerData.progress = 7;
        UserPreferences.instance.playerData.sound = false;
        UserPreferences.instance.Save();

        Play.NewWorld(folder);
        Assert.Equal(7, UserPreferences.instance.playerData.progress);
        Assert.False(UserPreferences.instance.playerData.sound);

        // Overwriting the save with text that is not a save makes the next world start over, with
        // progress back at 1.
        System.IO.File.WriteAllText(folder + "/playerData.dat", "not a save");
        Play.NewWorld(folder);
        Assert.Equal(1, UserPreferences.instance.playerData.progress);
    }
}
