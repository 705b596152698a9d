// Stand-in for the Unity engine's player loop and services (Input, Application, PlayerPrefs,
// Resources, Debug): not the engine. Engine is the host's side of it: the start and the tests drive
// the frames through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop, at a fixed 60 frames a second: Start once before a behaviour's first Update,
    /// then Update on every active, enabled behaviour. Behaviours added during a frame join the next.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Action> nextFrame = new List<Action>();

        /// <summary>Set by Application.Quit: the run ends.</summary>
        public static bool quit;

        /// <summary>Forgets every object, the input, the cached PlayerPrefs and the services' state.</summary>
        public static void Reset()
        {
            behaviours.Clear();
            nextFrame.Clear();
            quit = false;
            PlayerPrefs.Reset();
            PlayGameServices.Reset();
            Advertisement.Reset();
        }

        /// <summary>Runs one frame; tap and escape are down in this frame alone.</summary>
        public static void Frame(bool tap = false, bool escape = false)
        {
            Input.mouseDown = tap;
            Input.escapeDown = escape;
            List<Action> due = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action action in due)
            {
                action();
            }
            List<MonoBehaviour> running = behaviours.Where(Running).ToList();
            foreach (MonoBehaviour behaviour in running)
            {
                if (!behaviour.started && Running(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in running)
            {
                if (Running(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            Input.mouseDown = false;
            Input.escapeDown = false;
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        internal static void Later(Action action)
        {
            nextFrame.Add(action);
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
        }

        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        internal static void Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        internal static bool mouseDown, escapeDown;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Escape && escapeDown;
        }
    }

    public enum SystemLanguage
    {
        English,
        Japanese,
    }

    public static class Application
    {
        static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");

        /// <summary>Japanese when LANG begins with ja, else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English; }
        }

        /// <summary>The folder that PERSISTENT_DATA_PATH names, else save/ in the current folder.</summary>
        public static string persistentDataPath
        {
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "save"); }
        }

        public static int targetFrameRate { get; set; }

        /// <summary>Writes a blank placeholder image: there is no screen to capture.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(persistentDataPath);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), blankPng);
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    /// <summary>Kept in persistentDataPath/PlayerPrefs.txt, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }

        internal static void Reset()
        {
            values = null;
        }
    }

    /// <summary>Reads the files under Resources/ beside the program, paths matched regardless of case.</summary>
    public static class Resources
    {
        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        static IEnumerable<string> Files(Func<string, string> key, string path)
        {
            return Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories)
                .OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => string.Equals(key(Path.GetRelativePath(Root, f)), path, StringComparison.OrdinalIgnoreCase));
        }

        public static Object Load(string path)
        {
            return Files(f => Path.ChangeExtension(f, null), path).Select(Asset).FirstOrDefault();
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Files(Path.GetDirectoryName, path).Select(Asset).OfType<T>().ToArray();
        }

        /// <summary>A .png is a Sprite of its pixel size at 100 pixels a unit, a .ttf a Font.</summary>
        static Object Asset(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    byte[] header = File.ReadAllBytes(file);
                    return new Sprite { name = name, size = new Vector3(BigEndian(header, 16) / 100f, BigEndian(header, 20) / 100f, 0) };
                case ".ttf":
                    return new Font { name = name };
                default:
                    return null;
            }
        }

        static int BigEndian(byte[] bytes, int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
