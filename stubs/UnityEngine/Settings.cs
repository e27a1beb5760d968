// Part of the stand-in for the Unity engine: Time, Input, Screen, Application, PlayerPrefs, scenes, Debug, WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
    public static class Time {
        public static float time { get { return (float)EngineHost.time; } }
        public static float deltaTime { get { return EngineHost.inFixed ? EngineHost.fixedDeltaTime : EngineHost.frameDelta; } }
        public static float unscaledDeltaTime { get { return EngineHost.inFixed ? EngineHost.fixedDeltaTime : EngineHost.unscaledFrameDelta; } }
        public static float unscaledTime { get { return (float)EngineHost.unscaledTime; } }
        public static float fixedDeltaTime { get { return EngineHost.fixedDeltaTime; } }
        public static float timeScale {
            get { return EngineHost.timeScale; }
            set { if (value < 0) throw new ArgumentException("Time.timeScale is out of range."); EngineHost.timeScale = value; }
        }
    }

    /// <summary>Keys and mouse buttons the host pressed for the current frame.</summary>
    public static class Input {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.IsKeyDown(key); }
        public static bool GetMouseButtonDown(int button) { return EngineHost.IsMouseDown(button); }
    }

    public static class Screen {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { set { } }
        /// <summary>EngineHost.PersistentDataPath, created on demand.</summary>
        public static string persistentDataPath {
            get { string p = EngineHost.PersistentDataPath; Directory.CreateDirectory(p); return p; }
        }
        public static string bundleIdentifier { get { return "com.company.runner"; } }
        public static int loadedLevel { get { return 0; } }
        /// <summary>Prints one line "open: " + the URL to standard output; as on a device, the game is in the background while the page is open (the player is back on the next frame).</summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("open: " + url); EngineHost.urlOpened = true; }
    }

    /// <summary>Prefs kept in memory and written to EngineHost.PrefsPath on every change: one "type key value" line each (tab separated, escaped).</summary>
    public static class PlayerPrefs {
        internal static string path;
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal static void Load(string file) {
            path = file;
            values.Clear();
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file)) {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), v = Unescape(parts[2]);
                switch (parts[0]) {
                    case "i": if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i; break;
                    case "f": if (float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f; break;
                    case "s": values[key] = v; break;
                }
            }
        }

        static void Write() {
            if (string.IsNullOrEmpty(path)) return;
            var sb = new StringBuilder();
            foreach (var kv in values) {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }

        static string Escape(string s) {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }
        static string Unescape(string s) {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                } else {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; Write(); }
        public static void SetString(string key, string value) { values[key] = value ?? ""; Write(); }
        public static void DeleteAll() { values.Clear(); Write(); }
        public static void Save() { Write(); }
    }

    /// <summary>Log lines go to stderr.</summary>
    public static class Debug {
        static void Write(string prefix, object message) {
            string s = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(prefix + s);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
    }

    /// <summary>A real HTTP GET done synchronously in the constructor (5 s timeout); text is the body, "" on an error.</summary>
    public class WWW {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public string text { get; private set; } = "";

        public WWW(string url) {
            try {
                using (var resp = client.Send(new HttpRequestMessage(HttpMethod.Get, url))) {
                    byte[] bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (resp.IsSuccessStatusCode) text = Encoding.UTF8.GetString(bytes);
                }
            } catch (Exception) {
            }
        }
    }

    /// <summary>The keys the game checks (and a player types): Escape, Alpha1-4, A.</summary>
    public enum KeyCode { Escape = 27, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, A = 97 }
}

namespace UnityEngine.SceneManagement {
    /// <summary>One scene: loading it (again) destroys the non-DontDestroyOnLoad objects at the end of the frame and has the host build it.</summary>
    public static class SceneManager {
        public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestSceneLoad(); }
    }
}
