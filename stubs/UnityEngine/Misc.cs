// Stand-in for Unity's services and plain components (UnityEngine: Time, Debug, Application, Input,
// PlayerPrefs, Screen, Cursor, audio without sound, cameras and renderers that draw nothing). They
// hold what is set; the host (example/) feeds the input and reads the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;
        public static float deltaTime => Engine.inFixed ? 0.02f : Engine.frameDelta;
        public static float unscaledDeltaTime => Engine.unscaledDelta;
        public static float time => (float)Engine.time;
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null", false);
        public static void LogError(object message) => Engine.Log(message?.ToString() ?? "Null", true);
    }

    public static class Application
    {
        // The host points it at its --data folder.
        public static string persistentDataPath { get; set; } = ".";
        public static string dataPath => AppContext.BaseDirectory;
        public static void LoadLevel(string name) => Engine.Load(name);
        public static AsyncOperation LoadLevelAsync(string name) => Engine.Load(name);
        public static void Quit() => Engine.quit = true;
    }

    public enum KeyCode { None, B, O, P, R, LeftShift, LeftArrow, RightArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        // Fed by the host: an axis holds its value; buttons, keys and touches last one frame.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void Press(string buttonName) => buttons.Add(buttonName);
        /// <summary>
        /// Unlike Unity, where a key reads as held for every frame it is down, a key here reads as
        /// held only in the frame it was pressed.
        /// </summary>
        public static void PressKey(KeyCode key, IEnumerable<KeyCode> alsoHeld) { down.Add(key); held.UnionWith(alsoHeld); }
        public static void Touch(float x, float y) => touches.Add(new Touch { fingerId = touches.Count, position = new Vector2(x, y), phase = TouchPhase.Began });
        public static void EndFrame() { buttons.Clear(); down.Clear(); held.Clear(); touches.Clear(); }
    }

    // Typed int/float store kept in persistentDataPath/PlayerPrefs.txt, a line per key: type, key, value.
    public static class PlayerPrefs
    {
        static Dictionary<string, (string type, string value)> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, (string type, string value)> Prefs()
        {
            if (prefs != null) return prefs;
            prefs = new Dictionary<string, (string, string)>();
            if (File.Exists(FilePath))
                foreach (var parts in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    prefs[parts[1]] = (parts[0], parts[2]);
            return prefs;
        }

        /// <summary>
        /// Every SetInt, SetFloat and DeleteAll writes the whole file at once in this stub. Unity
        /// keeps changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, string type, string value)
        {
            Prefs()[key] = (type, value);
            Save();
        }

        public static int GetInt(string key) => Prefs().TryGetValue(key, out var v) && v.type == "int" ? int.Parse(v.value, CultureInfo.InvariantCulture) : 0;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs().TryGetValue(key, out var v) && v.type == "float" ? float.Parse(v.value, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        public static void DeleteAll() { Prefs().Clear(); Save(); }
        public static void Save() =>
            File.WriteAllLines(FilePath, Prefs().Select(p => p.Value.type + "\t" + p.Key + "\t" + p.Value.value));
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// A fixed list of four sizes in this stub. Unity reports the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { (1280, 720), (1600, 900), (1920, 1080), (2560, 1440) }
            .Select(r => new Resolution { width = r.Item1, height = r.Item2 }).ToArray();
        /// <summary>
        /// The new size applies at once here. Unity applies a resolution change only once the
        /// current frame has finished.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Shader
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static void SetGlobalColor(string name, Color value) => globals[name] = value;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        // The host makes blank clips of a given length.
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1, time;
        public bool loop;
        bool playing;
        double started;
        /// <summary>
        /// Pitch is ignored here, and time never advances, so a clip ends once real time since Play
        /// passes its length minus time. In Unity a clip ends sooner at a higher pitch, and time
        /// advances as it plays.
        /// </summary>
        public bool isPlaying => playing && clip is not null && (loop || Engine.realTime - started < clip.length - time);
        public void Play() { playing = true; started = Engine.realTime; }
        public void Stop() { playing = false; time = 0; }
        public void Pause() => playing = false;
    }

    public enum CameraClearFlags { Skybox, Color, Depth, Nothing }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5, depth, farClipPlane = 1000;
        public bool orthographic;
        public CameraClearFlags clearFlags;
        public int cullingMask = -1;
        public Color backgroundColor;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => Engine.Objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

        /// <summary>
        /// Always projects as a perspective camera over the whole screen in this stub. It ignores
        /// orthographic and rect, which Unity takes into account, and it moves a depth near zero to
        /// 1e-4 so the division cannot blow up.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = 1 / (float)Math.Tan(fieldOfView * Math.PI / 360), z = Math.Abs(v.z) < 1e-4f ? 1e-4f : v.z;
            return new Vector3(Screen.width / 2f * (1 + v.x * f * Screen.height / Screen.width / z), Screen.height / 2f * (1 + v.y * f / z), v.z);
        }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        public int[] triangles;
        public Color[] colors;
        public void RecalculateBounds() { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class TextAsset : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] points = new Vector3[2];
        public float startWidth, endWidth;
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class TrailRenderer : Renderer
    {
        public float time, endWidth;
    }

    public class LensFlare : Behaviour
    {
        public float brightness;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1, lineSpacing = 1;
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public bool isPlaying { get; private set; }
        public int emitted;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => emitted += count;
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Returns true without playing anything. Unity returns false when there is no animation to
        /// play.
        /// </summary>
        public bool Play() => true;
    }
}
