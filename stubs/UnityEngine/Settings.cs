// Part of the stand-in for the Unity engine: Time, Input, Screen, Application, PlayerPrefs, scenes, Debug, WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
    public static class Time {
        public static float time { get { return (float)EngineHost.time; } }
        public static float deltaTime { get { return EngineHost.inFixed ? EngineHost.fixedDeltaTime : EngineHost.frameDelta; } }
        public static float unscaledDeltaTime { get { return EngineHost.inFixed ? EngineHost.fixedDeltaTime : EngineHost.unscaledFrameDelta; } }
        public static float unscaledTime { get { return (float)EngineHost.unscaledTime; } }
        public static float fixedDeltaTime { get { return EngineHost.fixedDeltaTime; } set { EngineHost.fixedDeltaTime = value; } }
        public static float timeScale {
            get { return EngineHost.timeScale; }
            set { if (value < 0) throw new ArgumentException("Time.timeScale is out of range."); EngineHost.timeScale = value; }
        }
    }


    /// <summary>Keys and mouse buttons the host pressed for the current frame; a mouse press is also a touch that begins.</summary>
    public static class Input {
        public static bool GetKeyDown(KeyCode key) {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) return GetMouseButtonDown(key - KeyCode.Mouse0);
            return EngineHost.IsKeyDown(key);
        }
        public static bool GetKeyDown(string name) { return TryKey(name, out var k) && GetKeyDown(k); }
        static bool TryKey(string name, out KeyCode k) {
            k = KeyCode.None;
            if (string.IsNullOrEmpty(name)) return false;
            if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
            if (name == "escape") name = "Escape";
            return Enum.TryParse(name, true, out k);
        }
        public static bool GetMouseButtonDown(int button) { return EngineHost.IsMouseDown(button); }
    }


    public static class Screen {
        public static int width { get { return EngineHost.ScreenWidth; } }
        public static int height { get { return EngineHost.ScreenHeight; } }
    }

    public enum RuntimePlatform {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        WP8Player = 21, TizenPlayer = 23, PS4 = 25, XboxOne = 27, tvOS = 31
    }

    public static class Application {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>EngineHost.PersistentDataPath, created on demand.</summary>
        public static string persistentDataPath {
            get { string p = EngineHost.PersistentDataPath; Directory.CreateDirectory(p); return p; }
        }
        public static string bundleIdentifier { get; set; } = "com.company.runner";
        public static int loadedLevel { get { return 0; } }
        /// <summary>Records the URL in EngineHost.OpenedUrls; nothing else.</summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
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

    /// <summary>A real HTTP request done synchronously in the constructor (5 s timeout); isDone at once.</summary>
    public class WWW : IDisposable {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public string url { get; private set; }
        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public WWW(string url) { Send(url, null, null); }

        void Send(string address, byte[] postData, Dictionary<string, string> headers) {
            url = address;
            try {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
                if (postData != null) {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null) {
                    foreach (var h in headers) {
                        if (req.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) {
                            req.Content.Headers.Remove("Content-Type");
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        } else {
                            req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                using (var resp = client.Send(req)) {
                    bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    foreach (var h in resp.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    responseHeaders["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    if (!resp.IsSuccessStatusCode) {
                        error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        text = "";
                    } else {
                        text = Encoding.UTF8.GetString(bytes);
                    }
                }
            } catch (Exception e) {
                error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
                text = "";
                bytes = new byte[0];
            }
        }
        public void Dispose() { }
    }

    public enum KeyCode {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
        Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
        KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
    }

    /// <summary>One scene: loading it (again) destroys the non-DontDestroyOnLoad objects at the end of the frame and has the host build it.</summary>
    public static class SceneManager {
        public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestSceneLoad(); }
        public static void LoadScene(string sceneName) { EngineHost.RequestSceneLoad(); }
    }
}
