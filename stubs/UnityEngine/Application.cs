// Stand-in for Unity's Application, PlayerPrefs, Debug, Input, KeyCode and Random.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Stand-in only: what internetReachability answers (tests may set NotReachable).</summary>
        public static NetworkReachability StandInReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Stand-in only: the last URL passed to OpenURL.</summary>
        public static string StandInLastOpenedUrl;
        /// <summary>Stand-in only: true once Quit has run; the host then ends.</summary>
        public static bool StandInHasQuit { get; private set; }

        /// <summary>The folder named by PERSISTENT_DATA_PATH, else ~/.local/share/stickman-runner; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "stickman-runner");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static string version => "1.0";

        public static NetworkReachability internetReachability => StandInReachability;

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
            StandInLastOpenedUrl = url;
        }

        /// <summary>Ends the player as Unity does: OnApplicationQuit to every live script.</summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            StandInHasQuit = true;
            EngineLoop.SendApplicationQuit();
        }

        internal static void ResetStandIn()
        {
            StandInReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            StandInLastOpenedUrl = null;
            StandInHasQuit = false;
        }
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
        }

        private static Store store;
        private static string storePath;

        private static Store Current
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (store == null || path != storePath)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        public static bool HasKey(string key)
        {
            return Current.ints.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Current.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Current.ints[key] = value;
            Save();
        }

        public static void Save()
        {
            Store current = Current;
            File.WriteAllText(storePath, JsonConvert.SerializeObject(current, Formatting.Indented));
        }

        /// <summary>Forgets the cached values; they are read from the file again on next use.</summary>
        internal static void ClearCache()
        {
            store = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        /// <summary>An exception caught by the engine, printed with its stack as Unity's console shows it.</summary>
        internal static void LogException(Exception e)
        {
            LogError(e.ToString());
        }

        private static string Text(object message) => message?.ToString() ?? "Null";
    }

    public static class Input
    {
        /// <summary>True during the frame after EngineLoop.PressKey(key).</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return EngineLoop.keysDown.Contains(key);
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        P = 112
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>Between 0 and 1, both included.</summary>
        public static float value => generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        /// <summary>min included, max excluded (min when max is not above it).</summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
