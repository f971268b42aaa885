// Stand-in for the rest of the engine the scripts touch: Debug, Application, PlayerPrefs (kept in a file), QualitySettings,
// Camera, textures, materials, renderers, particles, lights, Animator, audio, Resources/TextAsset, Gizmos, RenderSettings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = ".";
        /// <summary>
        /// isPlaying is fixed at true and Quit does nothing here; in Unity isPlaying is false in
        /// edit mode, and Quit closes a built player.
        /// </summary>
        public static bool isPlaying => true;
        public static void Quit() { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        static string file;
        internal static void Load(string path)
        {
            file = path; prefs.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                int i = line.IndexOf('\t');
                if (i > 0) prefs[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
        /// <summary>
        /// Every set or delete rewrites the whole file at once, whereas Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, string v) { prefs[key] = v; Save(); }
        static bool Get(string key, char type, out string v)
        {
            v = null;
            if (!prefs.TryGetValue(key, out var s) || s.Length == 0 || s[0] != type) return false;
            v = s.Substring(1); return true;
        }
        public static void SetInt(string key, int value) => Set(key, "i" + value);
        public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s" + value);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, 'i', out var v) ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, 'f', out var v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, 's', out var v) ? v : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) { prefs.Remove(key); Save(); }
        public static void Save()
        {
            if (file == null) return;
            var l = new List<string>();
            foreach (var kv in prefs) l.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
            File.WriteAllLines(file, l);
        }
    }

    public static class QualitySettings
    {
        internal static int level = 2;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
    }

    public sealed class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.all)
                    if (!g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
                        foreach (var c in g.comps) if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }
        /// <summary>
        /// Render draws nothing and leaves targetTexture untouched, unlike Unity, which renders the
        /// camera's view into it.
        /// </summary>
        public void Render() { }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        Color[] Px => pixels ?? (pixels = Fill(width * height));
        static Color[] Fill(int n) { var a = new Color[n]; for (int i = 0; i < n; i++) a[i] = Color.white; return a; }
        int Idx(int x, int y) => Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
        public Color GetPixel(int x, int y) => width * height == 0 ? Color.white : Px[Idx(x, y)];
        public void SetPixel(int x, int y, Color color) { if (width * height > 0) Px[Idx(x, y)] = color; }
        /// <summary>
        /// ReadPixels copies nothing here and Apply uploads nothing, so pixels keep the values set
        /// through SetPixel; Unity's ReadPixels reads from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        public void Apply() { }
    }
    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }
    public sealed class Shader : Object
    {
        /// <summary>
        /// Find always returns a new shader under any name here, where Unity returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
        internal override Object ShallowCopy() => new Material(this);
        T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetColor(string name, Color value) => props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetFloat(string name, float value) => props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTexture(string name, Texture value) => props[name] = value;
    }
    public sealed class Mesh : Object { }
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] bool instanced;
        [NonSerialized] internal bool seen;
        public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set => sharedMaterials = new[] { value }; }
        public Material[] materials
        {
            get
            {
                if (!instanced) { instanced = true; for (int i = 0; i < sharedMaterials.Length; i++) sharedMaterials[i] = sharedMaterials[i] == null ? null : new Material(sharedMaterials[i]); }
                return (Material[])sharedMaterials.Clone();
            }
            set { sharedMaterials = (Material[])value.Clone(); instanced = true; }
        }
        public Material material
        {
            get { if (sharedMaterials.Length == 0) { sharedMaterials = new[] { new Material((Shader)null) }; instanced = true; } return materials[0]; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }
    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing && gameObject.activeInHierarchy;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public sealed class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> pars = new Dictionary<string, object>();
        public AnimatorUpdateMode updateMode;
        public string currentState { get; private set; }
        T Get<T>(string n) => pars.TryGetValue(n, out var v) && v is T t ? t : default;
        /// <summary>
        /// No state machine runs here: a trigger stays set until ResetTrigger, and no parameter
        /// ever changes currentState, which only Play sets. In Unity a transition that uses a
        /// trigger consumes it.
        /// </summary>
        public void SetTrigger(string name) => pars[name] = true;
        public void ResetTrigger(string name) => pars[name] = false;
        public void SetBool(string name, bool value) => pars[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetFloat(string name, float value) => pars[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetInteger(string name, int value) => pars[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void Play(string stateName) => currentState = stateName;
        public void Play(string stateName, int layer) => currentState = stateName;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
    }
    // Sounds play in real (unscaled) time; isPlaying stays true for the clip's length divided by the pitch, or until Stop for a looping clip.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        [NonSerialized] double end = -1;
        [NonSerialized] bool looping;
        [NonSerialized] AudioClip last;
        double Dur(AudioClip c) => c == null ? 0 : c.length / Math.Max(Math.Abs(pitch), 0.01f);
        public bool isPlaying => isActiveAndEnabled && (looping || Engine.unscaledTime < end);
        /// <summary>Not Unity's: the clip this source last started (by Play or PlayOneShot) while it plays, else null; the start program names it.</summary>
        public AudioClip playingClip => isPlaying ? last : null;
        public void Play() { if (clip == null) return; looping = loop; end = Engine.unscaledTime + Dur(clip); last = clip; }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) { end = Math.Max(end, Engine.unscaledTime + Dur(c)); last = c; } }
        public void Stop() { looping = false; end = -1; }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();
    }
    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only a TextAsset is ever loaded here, read from a .txt file in the Resources folder
            // beside the program; any other type gives null. Unity loads assets of any type from
            // its Resources folders.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            var f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(f) ? new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) } : null;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
    public static class RenderSettings
    {
        public static Color ambientSkyColor { get; set; } = Color.white;
        public static Material skybox { get; set; } = new Material((Shader)null);
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement { }
}
