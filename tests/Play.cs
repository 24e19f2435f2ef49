using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start does, in a fresh data folder, and keeps what it prints.
/// </summary>
public static class Play
{
    private static StringWriter output;

    public static string Output { get { return output.ToString(); } }

    public static string NewDataFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "bargame-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>A world with no scene, as a new process has before the first scene loads.</summary>
    public static void NewWorld(string dataFolder = null)
    {
        Engine.Reset();
        ResetStatics();
        Application.persistentDataPath = dataFolder ?? NewDataFolder();
        output = new StringWriter();
        Console.SetOut(output);
    }

    /// <summary>Starts the program as `dotnet run --project example` does.</summary>
    public static void Start(string dataFolder = null, string scene = "Loading", int width = 720, int height = 1280)
    {
        NewWorld(dataFolder);
        Host.Start(scene, Application.persistentDataPath, width, height);
    }

    /// <summary>Starts, waits for GameScene and agrees to the consent panel on a first run.</summary>
    public static void ToBar(string dataFolder = null)
    {
        Start(dataFolder);
        Run("wait 1");
        if (Host.Find("RODO_Info(Clone)") != null) Run("tap Agree", "wait 1", "tap Agree", "wait 1");
    }

    /// <summary>
    /// Saves, through the game's own classes, the state of a player who gave consent and won every
    /// level below the given one, so the next start opens on it.
    /// </summary>
    public static string SeedProgress(int level, string dataFolder = null)
    {
        NewWorld(dataFolder);
        ProgressManager progress = new ProgressManager();
        for (int i = 1; i < level; i++) progress.SetAndSaveLevelProgress(i, 3, true);
        UserPreferences.instance.playerData.RODOAccepted = true;
        UserPreferences.instance.playerData.progress = level;
        UserPreferences.instance.Save();
        return Application.persistentDataPath;
    }

    /// <summary>Starts on the saved level and presses Start; the level is on when this returns.</summary>
    public static void StartLevel(int level)
    {
        string folder = SeedProgress(level);
        Start(folder);
        Run("wait 1", "tap Start", "wait 1.5");
        if (level < 4) Run("tap Ok", "wait 0.5");
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>Static state a new process starts without.</summary>
    private static void ResetStatics()
    {
        BottleController.blockAllBottlesController = false;
        ButtonPickLiquidController.blockAllButtonPickLiquidController = false;
        TutorialsManager.IsTutorialOpen = false;
    }
}
