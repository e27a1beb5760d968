// Part of the stand-in for the Unity engine: cameras, renderers, textures, sprites, text, audio, animation, particles (values only).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main {
            get {
                foreach (var c in EngineHost.LiveComponents<Camera>()) if (c.go.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        /// <summary>Orthographic: camera position + (screen - half screen) * (2 * orthographicSize / screen height); z = camera z + screen z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            // The orthographic flag is never read and the camera's rotation is ignored, so this is
            // always the unrotated orthographic mapping; Unity projects a perspective camera
            // differently and applies the camera's rotation.
            return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
        }

        /// <summary>The world rect the camera shows (orthographic).</summary>
        internal Rect ViewRect() {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * ((float)Screen.width / Screen.height);
            return new Rect(c.x - w, c.y - h, 2 * w, 2 * h);
        }
    }

    public class Renderer : Component {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [NonSerialized] bool ownMaterial;
        [NonSerialized] internal bool visibleState;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>The renderer's own copy of the shared material (made on first use, as in Unity).</summary>
        public Material material {
            get {
                if (!ownMaterial) {
                    // The copy keeps the source's name unchanged, whereas Unity gives the
                    // per-renderer instance copy an " (Instance)" suffix.
                    m_Material = m_Material == null ? new Material() : new Material(m_Material);
                    ownMaterial = true;
                }
                return m_Material;
            }
        }
        /// <summary>
        /// A renderer without an override reports zero-size bounds at its transform position; Unity
        /// derives renderer bounds from the geometry it draws.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>OnBecameInvisible when a renderer's bounds leave every camera's view (no script takes OnBecameVisible).</summary>
        internal static void UpdateVisibility(List<Component> all) {
            var views = new List<Rect>();
            foreach (var cam in EngineHost.LiveComponents<Camera>()) views.Add(cam.ViewRect());
            if (views.Count == 0) return;
            foreach (var c in all.ToArray()) {
                if (!(c is Renderer r) || !r.enabledLive || r.destroyed || !r.m_Enabled) continue;
                Bounds b = r.bounds;
                bool visible = false;
                foreach (var v in views)
                    if (b.min.x <= v.xMax && b.max.x >= v.xMin && b.min.y <= v.yMax && b.max.y >= v.yMin) { visible = true; break; }
                if (visible == r.visibleState) continue;
                r.visibleState = visible;
                if (!visible) EngineHost.SendEvent(r.go, "OnBecameInvisible", null, false);
            }
        }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
        public override Bounds bounds {
            get {
                Vector3 p = transform.position;
                if (sprite == null) return new Bounds(p, Vector3.zero);
                Vector3 s = transform.lossyScale;
                // Sizes always use 100 pixels per unit and ignore the transform's rotation; Unity
                // uses the sprite's own pixels-per-unit and rotates the bounds with the transform.
                Vector2 size = sprite.rect.size / 100f, centre = (sprite.rect.size / 2f - sprite.pivot) / 100f;
                return new Bounds(p + new Vector3(centre.x * s.x, centre.y * s.y, 0), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class Material : Object {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        internal Material() { name = "Material"; }
        public Material(Material source) {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }
        public Texture mainTexture { set { textures["_MainTex"] = value; } }
        public Color color { set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object {
        internal int w, h;
        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    /// <summary>Holds a pixel buffer (row 0 at the bottom); EncodeToPNG writes a real PNG of it.</summary>
    public class Texture2D : Texture {
        Color[] pixels;
        readonly TextureFormat format;

        internal Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
            w = Math.Max(1, width); h = Math.Max(1, height);
            this.format = format;
            pixels = new Color[w * h];
        }
        public void Apply() { }
        /// <summary>Reads from the screen, which is blank (black) here.</summary>
        public void ReadPixels(Rect source, int destX, int destY) {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++) {
                    int x = destX + i, y = destY + j;
                    if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = Color.black;
                }
        }

        public byte[] EncodeToPNG() {
            bool alpha = format != TextureFormat.RGB24;
            int bpp = alpha ? 4 : 3, stride = 1 + w * bpp;
            var raw = new byte[h * stride];
            for (int row = 0; row < h; row++) {
                int y = h - 1 - row, o = row * stride;
                raw[o++] = 0;
                for (int x = 0; x < w; x++) {
                    Color32 c = pixels[y * w + x];
                    raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b;
                    if (alpha) raw[o++] = c.a;
                }
            }
            byte[] z;
            using (var ms = new MemoryStream()) {
                using (var zs = new ZLibStream(ms, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
                z = ms.ToArray();
            }
            using (var png = new MemoryStream()) {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                var ihdr = new byte[13];
                BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
                ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
                Chunk(png, "IHDR", ihdr);
                Chunk(png, "IDAT", z);
                Chunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        static void BigEndian(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data) {
            var len = new byte[4];
            BigEndian(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            var crc = new byte[4];
            BigEndian(crc, 0, Crc32(body));
            s.Write(crc, 0, 4);
        }
        static uint[] crcTable;
        static uint Crc32(byte[] data) {
            if (crcTable == null) {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++) {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public class Sprite : Object {
        public Texture2D texture;
        public Rect rect;
        /// <summary>In pixels, as in Unity; 100 pixels a unit.</summary>
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            return new Sprite {
                texture = texture, rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                name = texture.name
            };
        }
    }

    public enum FontStyle { Normal = 0 }

    public class Font : Object {
        public bool dynamic = true;
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component {
        public string text = "";
        public Color color = Color.white;
    }

    public class GUIText : Behaviour {
        public string text = "";
        [SerializeField] Material m_Material;
        public Material material { get { return m_Material ?? (m_Material = new Material()); } }
    }

    /// <summary>One second long.</summary>
    public class AudioClip : Object {
        public float length { get { return 1f; } }
    }

    /// <summary>Plays nothing; keeps whether it plays and where (real time): from Play until Pause or the clip's end, unless it loops.</summary>
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;
        [NonSerialized] float pausedTime;
        float time {
            get { return !playing || clip == null ? pausedTime : loop ? (Time.unscaledTime - startedAt) % clip.length : Math.Min(clip.length, Time.unscaledTime - startedAt); }
        }
        public void Play() { if (clip == null) return; playing = true; startedAt = Time.unscaledTime; }
        public void Pause() { if (playing) { pausedTime = time; playing = false; } }
        internal override void EngineEnable() { if (playOnAwake && clip != null && !playing) Play(); }
        internal override void EngineDisable() { playing = false; }
    }

    /// <summary>Keeps parameters (triggers live among the bools, as GetBool reads them in Unity) and fires the host's animation events.</summary>
    public class Animator : Behaviour {
        public float speed = 1f;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<AnimEvent> events = new List<AnimEvent>();
        [NonSerialized] List<AnimEvent> pending = new List<AnimEvent>();

        [Serializable]
        class AnimEvent {
            public string trigger, method;
            public float seconds;
        }

        /// <summary>Host data for a clip's animation event: `seconds` of game time (times speed) after SetTrigger(trigger), the parameterless `method` is sent to the animator's GameObject.</summary>
        public void AddEvent(string trigger, float seconds, string method) {
            events.Add(new AnimEvent { trigger = trigger, seconds = seconds, method = method });
        }

        public void SetTrigger(string name) {
            // The trigger stays true until ResetTrigger is called; Unity clears a trigger once a
            // transition consumes it.
            bools[name] = true;
            foreach (var e in events)
                if (e.trigger == name) pending.Add(new AnimEvent { method = e.method, seconds = e.seconds });
        }
        public void ResetTrigger(string name) { bools[name] = false; }
        public void SetBool(string name, bool value) { bools[name] = value; }

        internal override void EngineTick(float dt) {
            if (pending.Count == 0) return;
            Advance(dt * speed);
        }
        void Advance(float d) {
            foreach (var p in pending.ToArray()) {
                p.seconds -= d;
                if (p.seconds > 0) continue;
                pending.Remove(p);
                EngineHost.SendMessageTo(go, p.method);
            }
        }
    }

    public class AnimationState {
        public float time;
        public bool enabled;
    }

    /// <summary>Legacy animation: clips of 1 s that play once; playing advances time, nothing moves.</summary>
    public class Animation : Behaviour {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] {
            get {
                // Any name gets a new state on first access here, whereas Unity returns null for a
                // clip the Animation does not hold.
                if (!states.TryGetValue(name, out var s)) {
                    s = new AnimationState();
                    states[name] = s;
                }
                return s;
            }
        }
        public bool Play(string name) {
            // Play always returns true and creates the state if it is missing; Unity returns false
            // when no clip of that name exists.
            foreach (var other in states.Values) other.enabled = false;
            var s = this[name];
            s.enabled = true;
            s.time = 0;
            return true;
        }

        internal override void EngineTick(float dt) {
            foreach (var s in states.Values) {
                if (!s.enabled) continue;
                s.time += dt;
                if (s.time < 1f) continue;
                s.enabled = false; s.time = 0;
            }
        }
    }

    /// <summary>Emits nothing.</summary>
    public class ParticleSystem : Component {
    }

    public class TextAsset : Object {
        readonly string content;
        internal TextAsset(string name, byte[] bytes) {
            this.name = name;
            content = System.Text.Encoding.UTF8.GetString(bytes);
            if (content.Length > 0 && content[0] == '\uFEFF') content = content.Substring(1);
        }
        public string text { get { return content; } }
    }

    public static class Resources {
        /// <summary>TextAsset from AppContext.BaseDirectory/Resources/path.* (any extension; null when no file); a Sprite or Texture2D as a blank placeholder.</summary>
        public static T Load<T>(string path) where T : Object {
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(Sprite)) return Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f)) as T;
            if (typeof(T) == typeof(Texture2D)) return new Texture2D(100, 100) { name = name } as T;
            string file = FindFile(path);
            return file == null ? null : new TextAsset(name, File.ReadAllBytes(file)) as T;
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        static string FindFile(string path) {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, stem + ".*")) {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                if (Path.GetFileNameWithoutExtension(f) == stem) return f;
            }
            return null;
        }
    }
}
