using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part of a run: loads a scene, runs frames and turns typed commands into taps,
/// drags and keys, printing what is shown.
/// </summary>
public static class Host
{
    private static string shownScene;

    public static void Start(string scene, string dataPath, int width, int height)
    {
        Engine.Reset();
        Screen.SetResolution(width, height, true);
        Application.persistentDataPath = dataPath;
        Scenes.Register();
        Prefabs.Register();
        shownScene = null;
        SceneManager.LoadScene(scene);
        Step();
    }

    public static void Step()
    {
        Engine.Step();
        string scene = SceneManager.GetActiveScene().name;
        if (scene != shownScene)
        {
            shownScene = scene;
            Console.WriteLine("scene: " + scene);
        }
    }

    public static void RunFor(float seconds)
    {
        int frames = Mathf.Max(1, Mathf.RoundToInt(seconds * 60f));
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Step();
    }

    /// <summary>Reads commands until quit or the end of input.</summary>
    public static void Run(TextReader input)
    {
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (!Execute(line)) break;
        }
    }

    /// <summary>Runs one command; false when the run ends.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "tap": Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
                case "pour": Pour(Number(words[1]), Number(words[2])); break;
                case "wait": RunFor(Number(words[1])); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); Step(); break;
                case "select": Select(words[1], int.Parse(words[2])); break;
                case "screen": PrintScreen(); break;
                case "quit": return false;
                default: Console.WriteLine("commands: tap NAME [N], pour PIXELS SECONDS, wait SECONDS, key NAME, select NAME INDEX, screen, quit"); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("bad command: " + line.Trim());
        }
        return !Engine.QuitRequested;
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>The active objects of the scene, roots first, each followed by its children.</summary>
    public static List<GameObject> ActiveObjects()
    {
        List<GameObject> result = new List<GameObject>();
        foreach (GameObject root in new List<GameObject>(Engine.Roots)) Collect(root, result);
        return result;
    }

    private static void Collect(GameObject go, List<GameObject> result)
    {
        if (go == null || !go.activeSelf) return;
        result.Add(go);
        foreach (Transform child in go.transform) Collect(child.gameObject, result);
    }

    /// <summary>The n-th (from 1) active object of that name, or null.</summary>
    public static GameObject Find(string name, int n = 1)
    {
        foreach (GameObject go in ActiveObjects())
        {
            if (go.name == name && --n == 0) return go;
        }
        return null;
    }

    public static void Tap(string name, int n = 1)
    {
        GameObject target = Find(name, n);
        if (target == null)
        {
            Console.WriteLine("nothing active named " + name);
            return;
        }
        Camera camera = Camera.main;
        Vector3 point = camera != null ? camera.WorldToScreenPoint(target.transform.position) : Vector3.zero;
        EventSystem.Tap(target, point);
        Step();
    }

    /// <summary>Presses on the right half of the screen, drags down, holds, then releases.</summary>
    public static void Pour(float pixels, float seconds)
    {
        Vector3 start = new Vector3(Screen.width * 0.75f, Screen.height * 0.5f, 0);
        Input.SetMouse(true, start);
        Step();
        const int dragFrames = 6;
        for (int i = 1; i <= dragFrames; i++)
        {
            Input.SetMouse(true, start + Vector3.down * pixels * i / dragFrames);
            Step();
        }
        RunFor(seconds);
        Input.SetMouse(false, start + Vector3.down * pixels);
        Step();
    }

    public static void Select(string name, int index)
    {
        GameObject target = Find(name);
        Dropdown dropdown = target != null ? target.GetComponent<Dropdown>() : null;
        if (dropdown == null)
        {
            Console.WriteLine("no dropdown named " + name);
            return;
        }
        if (dropdown.value == index) dropdown.onValueChanged.Invoke(index);
        else dropdown.value = index;
        Step();
    }

    public static void PrintScreen()
    {
        foreach (GameObject go in ActiveObjects())
        {
            if (go.transform.parent == null) Console.WriteLine("root " + go.name);
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) Console.WriteLine("  text " + go.name + ": " + text.text.Replace("\n", "\\n"));
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled) Console.WriteLine("  button " + go.name + (button.interactable ? string.Empty : " (not interactable)"));
        }
        foreach (string label in GUI.labels) Console.WriteLine("  label " + label);
    }
}
