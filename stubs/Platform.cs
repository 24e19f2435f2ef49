// Stand-in for Unity's platform services: Time (fixed 1/60 s frames, no wall clock), Input (set by
// the host), Screen, Camera, Application (an Android phone), PlayerPrefs (a file under
// persistentDataPath), Debug (prints) and the enums the scripts name. See README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal const float frameTime = 1f / 60f;
        internal static double preciseTime;
        internal static bool inFixedUpdate;
        private static double fixedTime;

        /// <summary>
        /// Unity's Time.time returns fixedTime when read inside FixedUpdate; this stub always
        /// returns the frame clock.
        /// </summary>
        public static float time { get { return (float)preciseTime; } }
        public static int frameCount { get; private set; }
        public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : frameTime; } }
        public static float smoothDeltaTime { get { return frameTime; } }
        public static float unscaledDeltaTime { get { return frameTime; } }
        /// <summary>
        /// The setter ignores its value, so the step stays 0.02 s; Unity's fixedDeltaTime can be
        /// set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } set { } }

        internal static void Reset()
        {
            preciseTime = 0;
            fixedTime = 0;
            frameCount = 0;
        }

        internal static void NextFrame()
        {
            frameCount++;
            preciseTime += frameTime;
        }

        internal static bool TakeFixedStep()
        {
            if (fixedTime + 0.02 > preciseTime + 1e-9) return false;
            fixedTime += 0.02;
            return true;
        }
    }

    public enum KeyCode { None, Escape, Space }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseHeld;
        private static bool mouseDown;

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 can read true here; Unity also reports the right and middle buttons (1 and
        /// 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

        /// <summary>Host: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>Host: presses (true) or releases (false) the mouse at a screen position for the next frame.</summary>
        public static void SetMouse(bool held, Vector3 position)
        {
            mouseDown = held && !mouseHeld;
            mouseHeld = held;
            mousePosition = position;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
        }

        internal static void Reset()
        {
            EndFrame();
            mouseHeld = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static int sleepTimeout { get; set; }

        /// <summary>
        /// The fullscreen argument is ignored here.
        /// </summary>
        public static void SetResolution(int newWidth, int newHeight, bool fullscreen)
        {
            width = newWidth;
            height = newHeight;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        /// <summary>
        /// Any Camera found counts, with no tag or enabled check; Unity's Camera.main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// This uses orthographic math whatever the orthographic flag says, and ignores the
        /// camera's rotation; Unity projects through the camera's full view and projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            float x = center.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect;
            float y = center.y + (position.y / Screen.height * 2f - 1f) * orthographicSize;
            return new Vector3(x, y, center.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            float x = ((position.x - center.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width;
            float y = ((position.y - center.y) / orthographicSize + 1f) / 2f * Screen.height;
            return new Vector3(x, y, position.z - center.z);
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    public enum SystemLanguage { Czech, English, Finnish, German, Japanese, Norwegian, Polish, Russian, Slovenian, Unknown }

    public static class Application
    {
        private static string dataPath;

        /// <summary>
        /// These are fixed values: the stub always reports Android and Polish, where Unity reports
        /// the device's own platform and language.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Polish; } }
        public static int targetFrameRate { get; set; }

        /// <summary>Settable here (tests use a fresh folder); the folder is created when read.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BarGame");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }

        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        internal static void Reload() { values = null; }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int result;
            return Values.TryGetValue(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>
        /// Each SetInt writes the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }

        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
            Engine.Errors.Add(Convert.ToString(message));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("exception: " + exception);
            Engine.Errors.Add(exception.ToString());
        }
    }
}
