// Stand-in for the Unity engine (UnityEngine): no Unity runs on these machines. It keeps the
// objects of the scene, calls the scripts' lifecycle methods by name as Unity does, runs their
// coroutines and invokes, and runs frames at a fixed step of game time (Engine). Nothing is
// drawn and nothing sounds: images are blank placeholders, and the sound device only remembers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using N = System.Numerics;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    public enum SystemLanguage { ChineseSimplified, ChineseTraditional, English, Japanese }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        public HideFlags hideFlags { get; set; }

        // Unity's null rule: a destroyed object equals null and tests false.
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroy here takes only a GameObject; a component throws InvalidCastException, while
        /// Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
        public static void DestroyImmediate(Object obj) => ((GameObject)obj).Kill();
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static GameObject Instantiate(GameObject original, Transform parent) => original.Copy(parent);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        readonly bool asset;
        bool active = true;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            Attach(typeof(Transform));
            if (!asset) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;

        /// <summary>
        /// Only an exact name matches here; Unity also accepts a path with '/'.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.active && g.name == name);

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Attach(typeof(T));
            Wake();
            return component;
        }

        Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only this object's own scripts are enabled or disabled; its children keep running, while
        /// in Unity they become inactive in the hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Wake();
            else foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Disable();
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Call(b, methodName, value) || Engine.Call(b, methodName);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        // Awake, then OnEnable, for each script of a live active object, once the scene is built.
        internal void Wake()
        {
            if (asset || destroyed || !active || Engine.loading) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Enable();
        }

        internal void Kill()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.Kill();
            var scripts = components.OfType<MonoBehaviour>().ToArray();
            foreach (var b in scripts) b.Disable();
            foreach (var b in scripts.Where(b => b.awoken)) Engine.Call(b, "OnDestroy");
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            Engine.objects.Remove(this);
            transform.parent?.children.Remove(transform);
        }

        // A copy named "…(Clone)" with the scripts' own fields, as Instantiate makes it.
        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name + "(Clone)", false);
            copy.transform.SetParent(parent);
            // Children are not copied, and every field declared outside this assembly is copied by
            // reference, private non-serialized ones too; Unity clones the whole hierarchy and
            // copies only serialized data.
            foreach (var original in components.Skip(1))
            {
                var component = copy.Attach(original.GetType());
                foreach (var f in original.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.DeclaringType.Assembly != typeof(Object).Assembly) f.SetValue(component, f.GetValue(original));
            }
            copy.Wake();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        sealed class Routine { public IEnumerator steps; public float at; public int frame; }

        internal bool awoken, on, started;
        readonly List<Routine> routines = new List<Routine>();
        readonly List<(float at, string method)> invokes = new List<(float, string)>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { steps = routine };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        public void Invoke(string methodName, float time) => invokes.Add((Time.time + time, methodName));

        void Advance(Routine r)
        {
            if (!r.steps.MoveNext()) { routines.Remove(r); return; }
            r.frame = Time.frameCount;
            // Only WaitForSeconds waits. Any other yielded value, a Coroutine too, resumes on the
            // next frame, whereas Unity waits for a yielded Coroutine to finish.
            r.at = r.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        internal void Tick()
        {
            foreach (var due in invokes.Where(i => i.at <= Time.time).ToArray())
                if (on && invokes.Remove(due)) Engine.Call(this, due.method);
            foreach (var r in routines.ToArray())
                if (on && routines.Contains(r) && r.frame < Time.frameCount && r.at <= Time.time) Advance(r);
        }

        internal void Enable()
        {
            if (!awoken) { awoken = true; Engine.Call(this, "Awake"); }
            if (!on && !destroyed && gameObject.activeSelf) { on = true; Engine.Call(this, "OnEnable"); }
        }

        // Coroutines and invokes end with their object's activity.
        internal void Disable()
        {
            if (!on) return;
            on = false;
            routines.Clear();
            invokes.Clear();
            Engine.Call(this, "OnDisable");
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The frame loop, for the host and the tests: frames at a fixed step of game time.
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static bool loading;
        static double clock;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static IEnumerable<GameObject> Objects => objects;

        // An object that is no part of the scene, as a prefab is: Instantiate makes live copies of it.
        public static GameObject Prefab(string name) => new GameObject(name, true);

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = Step * Time.timeScale;
            Time.time = (float)(clock += Time.deltaTime);
            // Scripts made by a Start start in the same frame.
            bool begun;
            do
            {
                begun = false;
                Each(b => { if (!b.started) { b.started = begun = true; Call(b, "Start"); } });
            } while (begun);
            // FixedUpdate runs exactly once a frame here; Unity runs it zero or more times a
            // frame, at fixedDeltaTime.
            Each(b => Call(b, "FixedUpdate"));
            Each(b => Call(b, "Update"));
            Each(b => b.Tick());
            foreach (var g in doomed.ToArray()) g.Kill();
            doomed.Clear();
        }

        // As if the program started again: every object goes, kept ones too, and saved data is read anew.
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) g.Kill();
            doomed.Clear();
            PlayerPrefs.Reload();
        }

        static void Each(Action<MonoBehaviour> act)
        {
            foreach (var g in objects.ToArray())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                    if (b.on) act(b);
        }

        // Calls a script's method by name, as Unity does; an exception is logged and play goes on.
        internal static bool Call(MonoBehaviour target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return false;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
            return true;
        }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        public Transform parent { get; private set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            // There is no scale in this stub; Unity also applies the parents' scale.
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        internal void SetParent(Transform value)
        {
            // Local position and rotation are kept, so the world pose moves with the new parent,
            // and the old parent's child list keeps this transform. Unity's SetParent keeps the
            // world pose by default.
            parent = value;
            value?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            var turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self) localRotation *= turn;
            else rotation = turn * rotation;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    // Euler angles in Unity's order: z, then x, then y. System.Numerics does the math.
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static N.Quaternion In(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
        static Quaternion Out(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        // The half-angle sines and cosines are taken in double, so that x86 and Arm agree.
        static N.Quaternion Turn(float degrees, float x, float y, float z)
        {
            float sin = (float)Math.Sin(degrees * Math.PI / 360), cos = (float)Math.Cos(degrees * Math.PI / 360);
            return new N.Quaternion(x * sin, y * sin, z * sin, cos);
        }

        public static Quaternion Euler(float x, float y, float z) => Out(Turn(y, 0, 1, 0) * Turn(x, 1, 0, 0) * Turn(z, 0, 0, 1));
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        public static Quaternion Inverse(Quaternion q) => Out(N.Quaternion.Inverse(In(q)));
        public static Quaternion operator *(Quaternion a, Quaternion b) => Out(In(a) * In(b));

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), In(q));
            return new Vector3(r.X, r.Y, r.Z);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, z, w);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = Engine.Step;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        /// <summary>
        /// Taken from PERSISTENT_DATA_PATH when that is set, otherwise from a folder under the
        /// user's local application data; Unity picks the app's folder itself.
        /// </summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZENBEVANGames");

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Any other language, French for example, gives English here, where Unity reports
                // that language itself.
                for (var c = CultureInfo.CurrentUICulture; c.Name != ""; c = c.Parent)
                {
                    if (c.Name == "zh-Hans") return SystemLanguage.ChineseSimplified;
                    if (c.Name == "zh-Hant") return SystemLanguage.ChineseTraditional;
                    if (c.Name == "ja") return SystemLanguage.Japanese;
                }
                return SystemLanguage.English;
            }
        }
    }

    // Kept in a file under persistentDataPath, so that they outlive the program, as on a phone.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        internal static void Reload() => prefs = null;

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        static void Set(string key, string value)
        {
            if (Prefs.TryGetValue(key, out var old) && old == value) return;
            Prefs[key] = value;
            // Every change is written to the file at once; Unity writes its prefs on Save or on
            // quit.
            Save();
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        /// <summary>
        /// A value saved with SetString that parses as a number is returned here, so SetString("k",
        /// "5") then GetInt("k") gives 5; Unity keeps types apart and gives the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    // Reads src/Resources/, copied beside the build.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // The first file found becomes a TextAsset, so asking for any other type gives null,
            // where Unity loads that asset.
            var file = Directory.EnumerateFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public sealed class Animator : Component
    {
        // What it was last told, for the host's show command.
        public string told { get; private set; }
        public void SetTrigger(string name) => told = "SetTrigger " + name;
        public void SetBool(string name, bool value) => told = "SetBool " + name + " " + value;
        public void Play(string stateName) => told = "Play " + stateName;
    }

    public class AnimationClip : Object { }
    public class Material : Object { }
    public class Renderer : Component { public Material material { get; set; } }

    public class AudioClip : Object { public float length { get; set; } }

    // The sound device: it remembers what plays and for how long; nothing sounds.
    public sealed class AudioSource : Component
    {
        float startedAt;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        /// <summary>
        /// Time is scaled game time, so with timeScale 0 a clip never ends here, while Unity's
        /// audio plays on regardless of timeScale.
        /// </summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time < startedAt + clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop() => playing = false;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Takes a PNG's size from its header; nothing is drawn.
        public bool LoadImage(byte[] data)
        {
            // Only PNG headers are read; a JPG, which Unity also loads, returns false and the size
            // stays as it was.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public static class ScreenCapture
    {
        // No renderer: the screenshot is a blank 1×1 PNG.
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename),
                Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text { get; set; } = ""; }
    public class Image : Component
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public float fillAmount { get; set; } = 1;
    }
    public class RawImage : Component { public Texture texture { get; set; } }
    /// <summary>
    /// There is no onClick list in this stub; buttons are pressed by calling UIManager's methods by
    /// name.
    /// </summary>
    public class Button : Component { public bool interactable { get; set; } = true; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "";

        // Stand-in only: the host registers how a scene is built; a scene with no builder loads empty.
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName)
        {
            // Loading happens within this call and destroys the old scene's objects at once; Unity
            // finishes a LoadScene in the next frame.
            foreach (var g in Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToArray()) g.Kill();
            active = sceneName;
            int first = Engine.objects.Count;
            Engine.loading = true;
            if (builders.TryGetValue(sceneName, out var build)) build();
            Engine.loading = false;
            foreach (var g in Engine.objects.Skip(first).ToArray()) g.Wake();
        }
    }
}
