/*
 * Plays levels into their end and pause panels and checks each panel's buttons, the timer, saved
 * progress, and the counters that decide when the rate and interstitial panels appear. Tests start
 * through Play.StartLevel or StartLevelAfterGames. StartLevelAfterGames rewrites the seeded player
 * data before launch, so a chosen count of completed games or a bought ad removal is already on
 * disk. Lose overflows the glass and counts as one completed game, so successive losses step that
 * count by one. Printed ads, open url and sound lines are counted in Play.Output, which every new
 * start begins empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The panels of a level: lose, win, pause, rate app, interstitial ads, local banner.</summary>
public class PanelTests
{
    static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }
    // The timer of the current play: a level started again from the bar makes a new one.
    static float Timer() { TimeCounter[] timers = Object.FindObjectsOfType<TimeCounter>(); return timers[timers.Length - 1].GetCurrentTime(); }
    /// <summary>
    /// True while the camera is zoomed at the bar; false once a level's drink is shown.
    /// </summary>
    static bool AtBar() { return Play.Find<ZoomAtBarController>().IsZoomAtBar(); }
    /// <summary>
    /// The in-memory player data; changes here count for the running game but reach the file only
    /// through Save.
    /// </summary>
    static PlayerData Player() { return UserPreferences.instance.playerData; }

    /// <summary>Seeds a player on the level with that many completed games and starts it.</summary>
    static void StartLevelAfterGames(int level, int completedGames, bool adsBought = false)
    {
        string folder = Play.SeedProgress(level);
        // SeedProgress has already saved; these fields are changed and saved again before Start
        // loads the folder.
        Player().completedGamesNumber = completedGames;
        Player().adsDisabled_IAP = adsBought;
        UserPreferences.instance.Save();
        Play.Start(folder);
        Play.Run("wait 1", "tap Start", "wait 1.5");
        // Levels below 4 open a tutorial that needs Ok before play, as in Play.StartLevel.
        if (level < 4) Play.Run("tap Ok", "wait 0.5");
    }

    /// <summary>Overflows the current glass and waits for the lose panel (one completed game).</summary>
    static void Lose() { Play.Run("pour 300 3", "wait 2"); }

    /// <summary>
    /// Counts occurrences: Split gives one piece more than there are matches, so two matches give
    /// three pieces and a count of 2.
    /// </summary>
    static int Count(string text) { return Play.Output.Split(text).Length - 1; }

    [Fact]
    public void LosePanelContinueRetriesDrinkAfterAdRestartReplaysMenuGoesToBar()
    {
        Play.StartLevel(8);
        Play.Run("pour 300 0.6", "wait 2", "tap Button_PickLiquid_Milk", "wait 1");
        // The first liquid poured fills the star bar to 50 before the glass is overflowed.
        Assert.Equal(50f, FirstStarFill());
        Lose();
        Play.Run("tap ContinueAd_Button", "wait 0.3");
        Assert.Contains("ads: interstitial", Play.Output);
        // Continue retries the drink from its start: the star fill drops back to 0 and the timer
        // returns to 36, the value it held when this drink began.
        Assert.Equal(0f, FirstStarFill());
        Assert.Equal(36f, Timer());
        Play.Run("wait 1");
        Assert.Null(Host.Find("UI_LosePanel(Clone)"));
        Assert.Equal("1/2", Text("UI_Counter_Text"));
        Assert.NotNull(Host.Find("Button_PickLiquid_Strawberry"));

        Lose();
        Play.Run("tap Restart", "wait 1");
        Assert.Null(Host.Find("UI_LosePanel(Clone)"));
        Assert.Equal("1/2", Text("UI_Counter_Text"));
        Assert.NotNull(Host.Find("Button_PickLiquid_Strawberry"));
        // Restart also starts again from the first drink; after the one-second wait the timer sits
        // just under 36.
        Assert.InRange(Timer(), 35f, 36f);

        Lose();
        Play.Run("tap Menu", "wait 1.5");
        Assert.Null(Host.Find("UI_LosePanel(Clone)"));
        // Menu leaves the level but stays on the same level's drink instead of zooming back to the
        // bar.
        Assert.False(AtBar());
        Assert.NotNull(Host.Find("strawberry_milk"));
        Assert.Equal(8, Play.Find<GameController>().levelToLoad);
    }

    /// <summary>
    /// Height of the star progress bar, which grows as pours are rated.
    /// </summary>
    static float FirstStarFill() { return ((RectTransform)Host.Find("UI_Star_Progress").transform).sizeDelta.y; }

    [Fact]
    public void LoseContinueAfterBackToMenuRestoresTheTimeOfThisPlay()
    {
        // Left through the menu and started again: the retried drink gets back the time it
        // began with in this play.
        Play.StartLevel(4);
        Play.Run("wait 2", "tap UI_Pause_Button", "wait 0.5", "tap Menu", "wait 1.5", "tap Start", "wait 1.5", "pour 300 1");
        // Read just after the first pour of the restarted play; Continue on the lost drink is
        // expected to give back exactly this value.
        float timeAtDrink2 = Timer();
        Play.Run("wait 3");
        Lose();
        Play.Run("tap ContinueAd_Button", "wait 0.3");
        Assert.Equal(timeAtDrink2, Timer());
    }

    [Fact]
    public void WinPanelShowsResultSavesProgressAndRestartNextMenuWork()
    {
        Play.StartLevel(1);
        Play.Run("pour 300 1.3", "wait 3");
        Assert.NotNull(Host.Find("UI_WinPanel(Clone)"));
        // A 1.3 pour on level 1 earns 2 stars: the second star is full at 120 and the third empty,
        // and the crown is given as well.
        Assert.Equal(120f, ((RectTransform)Host.Find("Star2").transform.Find("Star_Fill")).sizeDelta.y);
        Assert.Equal(0f, ((RectTransform)Host.Find("Star3").transform.Find("Star_Fill")).sizeDelta.y);
        Assert.Equal(1f, Host.Find("Crown_Fill").GetComponent<Image>().color.a);
        Assert.Equal("water(Clone)", Host.Find("Glass").transform.GetChild(0).name);
        Assert.Contains("analytics: Level Completed Level=Level_1", Play.Output);
        // Progress is read back from the file: level 1 keeps its stars and crown, level 2 is
        // unlocked and the player's progress moves to 2.
        List<Level> saved = CryptedFileSaver.LoadFileWithBinaryFormater<List<Level>>(Application.persistentDataPath + "/progress.dat");
        Assert.Equal(2, saved[0].Stars);
        Assert.True(saved[0].HaveCrown);
        Assert.False(saved[1].IsLocked);
        Assert.Equal(2, Player().progress);

        Play.Run("tap Restart", "wait 1.5");
        Assert.Null(Host.Find("UI_WinPanel(Clone)"));
        Assert.NotNull(Host.Find("water"));
        // Restart replays the won level rather than the next one.
        Assert.Equal(1, Play.Find<GameController>().levelToLoad);

        Play.Run("tap Ok", "wait 0.5", "pour 300 1", "wait 3", "tap Menu", "wait 1.5");
        Assert.Null(Host.Find("UI_WinPanel(Clone)"));
        Assert.False(AtBar());
        // After level 1 is won again, Menu shows level 2's orange juice, since progress is now 2.
        Assert.NotNull(Host.Find("orange_juice"));

        Play.Run("tap Start", "wait 1.5", "tap Ok", "wait 0.5", "pour 300 1.4", "wait 3", "tap NextLevel", "wait 1.5");
        Assert.Null(Host.Find("UI_WinPanel(Clone)"));
        Assert.NotNull(Host.Find("cola"));
        Assert.NotNull(Host.Find("Button_PickLiquid_Cola"));
        // Winning level 2 and pressing NextLevel loads level 3's cola and raises progress to 3.
        Assert.Equal(3, Player().progress);
    }

    [Fact]
    public void WinNextAfterLastLevelGoesToBarAndOpensLevelPicker()
    {
        // Every level won: the player replays level 1 and presses Next.
        string folder = Play.SeedProgress(21);
        // Every level is won, yet progress is set to 1 so the bar opens level 1 for a replay.
        Player().progress = 1;
        UserPreferences.instance.Save();
        Play.Start(folder);
        Play.Run("wait 1", "tap Start", "wait 1.5", "tap Ok", "wait 0.5", "pour 300 1", "wait 3", "tap NextLevel", "wait 1.5");
        // With every level already won, NextLevel opens the level picker with the new-levels-soon
        // panel instead of loading a level.
        Assert.False(AtBar());
        Assert.NotNull(Host.Find("UI_NewLevelsSoon(Clone)"));
        Assert.Equal("Wybierz poziom", Text("Title"));
        Assert.NotNull(Host.Find("rainbow"));
    }

    [Fact]
    public void PauseStopsTimerAndBottlesContinueRestartMenuWork()
    {
        Play.StartLevel(4);
        Play.Run("tap UI_Pause_Button", "wait 0.5");
        // Paused timer value and pour sound count; a drag while paused must change neither.
        float paused = Timer();
        int pourSounds = Count("sound: pour_");
        Play.Run("pour 300 1", "wait 1");
        Assert.NotNull(Host.Find("UI_PausePanel(Clone)"));
        Assert.Equal(paused, Timer());
        Assert.Equal(pourSounds, Count("sound: pour_"));

        Play.Run("tap Continue", "wait 1");
        Assert.Null(Host.Find("UI_PausePanel(Clone)"));
        // After Continue the timer runs again and drops below the paused value.
        Assert.True(Timer() < paused);
        Play.Run("pour 300 1");
        Assert.Equal(pourSounds + 1, Count("sound: pour_"));

        Play.Run("wait 1", "tap UI_Pause_Button", "wait 0.5", "tap Restart", "wait 1.5");
        Assert.Null(Host.Find("UI_PausePanel(Clone)"));
        Assert.Equal("1/2", Text("UI_Counter_Text"));
        // Restart brings back the first drink and a timer near its full value.
        Assert.InRange(Timer(), 29f, 30f);

        Play.Run("tap UI_Pause_Button", "wait 0.5", "tap Menu", "wait 1.5");
        Assert.Null(Host.Find("UI_PausePanel(Clone)"));
        Assert.False(AtBar());
        Assert.NotNull(Host.Find("milk"));
    }

    [Fact]
    public void RateAppShowsEveryTenthGameUntilRatedRateOpensStoreCloseCloses()
    {
        // Nine completed games: this loss makes the tenth, which shows the rate panel.
        StartLevelAfterGames(4, 9);
        Lose();
        Assert.NotNull(Host.Find("UI_RateAppPanel(Clone)"));
        Play.Run("tap Close", "wait 1");
        Assert.Null(Host.Find("UI_RateAppPanel(Clone)"));
        // Close hides the panel without marking the game rated, so it can come back.
        Assert.False(Player().gameRated);

        Play.Run("tap Restart", "wait 1.5");
        Lose();
        // The eleventh game is not a multiple of ten, so no panel shows.
        Assert.Null(Host.Find("UI_RateAppPanel(Clone)"));

        // Set straight in memory, so the next loss makes game 20.
        Player().completedGamesNumber = 19;
        Play.Run("tap Restart", "wait 1.5");
        Lose();
        Play.Run("tap Rate", "wait 1");
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.example.game", Play.Output);
        Assert.Null(Host.Find("UI_RateAppPanel(Clone)"));
        // Rate marks the game rated in the saved file, so game 30 below shows nothing.
        Assert.True(CryptedFileSaver.LoadFileWithBinaryFormater<PlayerData>(Application.persistentDataPath + "/playerData.dat").gameRated);

        Player().completedGamesNumber = 29;
        Play.Run("tap Restart", "wait 1.5");
        Lose();
        Assert.Null(Host.Find("UI_RateAppPanel(Clone)"));
    }

    [Fact]
    public void InterstitialShowsEverySecondGamePastTheFirstLevelsNeverWhenBoughtOff()
    {
        // One completed game: this loss is the second, past the first levels, so an interstitial
        // shows; the third game shows none.
        StartLevelAfterGames(4, 1);
        Lose();
        Assert.Equal(1, Count("ads: interstitial"));
        Play.Run("tap Restart", "wait 1.5");
        Lose();
        Assert.Equal(1, Count("ads: interstitial"));

        // Progress not past the first levels: no ad on an even game.
        StartLevelAfterGames(3, 1);
        Lose();
        Assert.Equal(0, Count("ads: interstitial"));

        // A win needs one more level of progress: winning level 3 (progress 4) shows none.
        StartLevelAfterGames(3, 1);
        Play.Run("pour 300 1.15", "wait 3");
        Assert.NotNull(Host.Find("UI_WinPanel(Clone)"));
        Assert.Equal(0, Count("ads: interstitial"));

        // With ad removal bought, neither the second nor the third game shows an interstitial.
        StartLevelAfterGames(4, 1, adsBought: true);
        Lose();
        Play.Run("tap Restart", "wait 1.5");
        Lose();
        Assert.Equal(0, Count("ads: interstitial"));
    }

    [Fact]
    public void LocalBannerShowsNextAdAcrossRunsAndOpensItsLink()
    {
        Play.StartLevel(4);
        string folder = Application.persistentDataPath;
        // LocalBannerAd sits on the pause panel; each tap opens the current banner's store link.
        Play.Run("tap UI_Pause_Button", "wait 0.5", "tap LocalBannerAd");
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.example.bargame2", Play.Output);

        // On the same folder the second run shows a different banner, so which banner comes next
        // carries across runs.
        Play.Start(folder);
        Play.Run("wait 1", "tap Start", "wait 1.5", "tap UI_Pause_Button", "wait 0.5", "tap LocalBannerAd");
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.example.wordseek", Play.Output);
    }
}
