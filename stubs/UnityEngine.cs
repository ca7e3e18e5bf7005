// Stand-in for the Unity engine (UnityEngine and its UI, Networking, SceneManagement, Events,
// EventSystems and XR.WSA.Input namespaces). It runs the scripts the way the engine does, plainly:
// real objects, lifecycle, time, coroutines, scene loads, saved preferences and pixels, with no
// rendering, physics simulation or audio output. The calls a host makes to play the engine's part
// are all in the class Engine at the end of the UnityEngine namespace.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using BigGustave;

namespace UnityEngine
{
    /// <summary>
    /// Engine keeps the scene as a list of root objects whose children hang off their transforms,
    /// and creating objects and adding components feed that list. Flags on each MonoBehaviour
    /// (awoken, started, live) decide which of Awake, Start, OnEnable, OnDisable and OnDestroy a
    /// script gets as objects are activated, loaded, cloned or destroyed. Engine.Frame drives the
    /// per-frame messages, coroutines and timers, all reached by name through Engine.Call. Destroys
    /// wait in a queue until the next sweep, and a requested scene loads at the end of the frame.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other) || other is null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        /// <summary>
        /// This marks the root of the target's hierarchy, so a child keeps its whole tree, while
        /// Unity applies this only to root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => Engine.RootOf(target).kept = true;
        /// <summary>
        /// The clone keeps the original's name, without the " (Clone)" suffix that Unity adds.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, position);
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneObjects().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, kept, template;
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives objects outside a UI
            // hierarchy a plain Transform.
            var rect = new RectTransform { gameObject = this };
            this.components.Add(rect);
            Engine.Created(this);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        // Self first, then the children depth first, leaving out inactive children and their parts.
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            void Walk(GameObject g)
            {
                list.AddRange(g.components.OfType<T>());
                foreach (var child in g.transform.children) if (child.gameObject.active) Walk(child.gameObject);
            }
            Walk(this);
            return list.ToArray();
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (Engine.building || !Engine.InScene(this)) return;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that no object has gives null here, while Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.SceneObjects().FirstOrDefault(g => g.tag == tag);

        /// <summary>
        /// A method that no script has is skipped silently, while Unity's default SendMessage logs
        /// an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(mb, methodName, value == null ? new object[0] : new[] { value });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled
        {
            get => on;
            set { if (on != value) { on = value; Engine.EnabledChanged(this); } }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.AddTimer(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddTimer(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.timers.RemoveAll(t => t.owner == this);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// This matches only a direct child's name, while Unity also takes paths such as "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position
        {
            // Parents' rotation and scale are ignored. For example, with a parent at (2,0,0)
            // scaled by 2 and a child's localPosition of (1,0,0), this gives (3,0,0), where Unity
            // gives (4,0,0).
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public void SetParent(Transform newParent)
        {
            var world = position;
            if (parentTransform is null) Engine.roots.Remove(gameObject);
            else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent is null) { if (!gameObject.template) Engine.roots.Add(gameObject); }
            else newParent.children.Add(this);
            position = world;
        }

        public void SetAsLastSibling()
        {
            if (parentTransform is null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        /// <summary>
        /// Translate adds to localPosition without the object's rotation, which Unity's default
        /// self space applies. Rotate adds to the Euler angles instead of composing rotations.
        /// </summary>
        public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);
        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
        public void Rotate(Vector3 axis, float angle) => eulerAngles += axis * angle;
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMax;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color cyan => new Color(0, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color magenta => new Color(1, 0, 1);
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color clear => new Color(0, 0, 0, 0);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        internal static System.Random source = new System.Random();
        public static int Range(int min, int max) => min >= max ? min : source.Next(min, max);
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum SystemLanguage { English, Italian, Unknown }

    public static class Application
    {
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string p && p != ""
            ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");

        public static SystemLanguage systemLanguage
        {
            get
            {
                // The language comes from the LANG environment variable, not from the operating
                // system's setting.
                var lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("it") ? SystemLanguage.Italian : lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void Quit() => Engine.QuitRequested = true;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed, whatever the display is.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string File => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != File)
                {
                    loadedFrom = File;
                    values = System.IO.File.Exists(File)
                        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Every set writes the whole file at once, while Unity keeps changes in memory until
            // Save or quit.
            System.IO.File.WriteAllText(File, System.Text.Json.JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches => Engine.touches.ToArray();
        public static int touchCount => Engine.touches.Length;
        public static Touch GetTouch(int index) => Engine.touches[index];
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // Orthographic: the screen's centre is the camera's position, its height 2 x orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, 0);
        }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        internal static void Reset() => ignored.Clear();
    }

    public class Collider : Component { }
    public class SphereCollider : Collider { }
    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
        /// <summary>
        /// The force goes straight into velocity, with no mass or timestep, and nothing here moves
        /// the body by its velocity.
        /// </summary>
        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z);
    }

    public class Material
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        internal Material Copy() => (Material)MemberwiseClone();
    }

    public class Renderer : Component
    {
        Material instance;
        public bool enabled = true;
        public Material material { get => instance ??= new Material(); set => instance = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
        public string playedState, lastTrigger;
        public void Play(string stateName) => playedState = stateName;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true from then on, since no clip ever finishes here.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component { }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32, RGBA32 }

    // Real pixels, row 0 at the bottom as in the engine; PNG through the BigGustave package.
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException("Texture2D.GetPixels: the block is outside the texture");
            var block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: wrong number of pixels");
            colors.CopyTo(pixels, 0);
        }

        public void Apply() { }

        static byte Byte(float f) => (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);

        public byte[] EncodeToPNG()
        {
            var png = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[y * width + x];
                    png.SetPixel(new Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, height - 1 - y);
                }
            return png.Save();
        }

        public bool LoadImage(byte[] data)
        {
            // Only PNG data is read, while Unity's LoadImage also reads JPG.
            var png = Png.Open(data);
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return true;
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    // A device stand-in: one camera for each PNG file that the setting WEBCAM_IMAGE names (separated
    // by the path separator), showing that file; without the setting there is no camera.
    public class WebCamTexture : Texture
    {
        Texture2D frame;
        readonly string file;

        public WebCamTexture(string deviceName) { file = deviceName; width = height = 16; }

        public static WebCamDevice[] devices => (Environment.GetEnvironmentVariable("WEBCAM_IMAGE") ?? "")
            .Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries).Select(f => new WebCamDevice { name = f }).ToArray();

        public void Play()
        {
            frame = new Texture2D(2, 2);
            frame.LoadImage(File.ReadAllBytes(file));
            width = frame.width;
            height = frame.height;
        }

        public void Stop() => frame = null;
        public Color[] GetPixels() => frame.GetPixels();
    }

    public enum TextAnchor { UpperLeft, UpperCenter, LowerLeft }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
    }

    public class GUILayoutOption { }

    // Lays nothing out and draws nothing.
    public static class GUILayout
    {
        public static void Space(float pixels) { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void Label(string text, GUIStyle style) { }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction { }

    public class AsyncOperation : YieldInstruction { }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        // A null value throws, as the engine's text encoding does.
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? throw new ArgumentNullException("s")));
    }

    // A GET that completes within the constructor.
    public class WWW : YieldInstruction
    {
        public string text { get; }
        public string error { get; }

        public WWW(string url)
        {
            var reply = Web.Send(url, null);
            text = reply.Text;
            error = reply.Error;
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    // Real HTTP for WWW and UnityWebRequest. With the setting GAME_SERVER_URL, each request goes to
    // that server instead of the scheme and host written in the script, with the same path and query.
    internal class Web
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public int Status;
        public byte[] Data = new byte[0];
        public string Error;
        public bool NetworkError;
        public string Text => System.Text.Encoding.UTF8.GetString(Data);

        public static Web Send(string url, WWWForm form)
        {
            var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
            var reply = new Web();
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using var response = client.Send(request);
                using var body = new MemoryStream();
                response.Content.ReadAsStream().CopyTo(body);
                reply.Data = body.ToArray();
                reply.Status = (int)response.StatusCode;
                if (reply.Status >= 400) reply.Error = "HTTP/1.1 " + reply.Status + " " + response.ReasonPhrase;
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException || e is UriFormatException)
            {
                reply.NetworkError = true;
                reply.Error = e.Message;
            }
            return reply;
        }
    }

    // ------------------------------------------------------------------------------------------
    // Host-facing calls: what the example and the tests use to play the engine's part.
    // ------------------------------------------------------------------------------------------
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator it; public int frame; public float until; public bool endOfFrame; }
        internal class Timer { public MonoBehaviour owner; public string method; public float next, rate; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Action> incoming = new List<Action>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static Touch[] touches = new Touch[0];
        internal static bool building;
        static int pendingScene = -1;
        static bool atEndOfFrame;

        public static int FrameCount { get; private set; }
        public static int LoadedScene { get; private set; } = -1;
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers the builder that makes the scene of this build index.</summary>
        public static void RegisterScene(int buildIndex, Action builder) => scenes[buildIndex] = builder;

        /// <summary>Takes an object out of the scene as a prefab: no lifecycle, not found, kept across loads.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.template = true;
            return go;
        }

        /// <summary>A prefab that Resources.Load (and so PhotonNetwork.Instantiate) finds by name.</summary>
        public static void AddResource(string name, GameObject go) => resources[name] = Prefab(go);

        public static void SetTouches(params Touch[] current) => touches = current;

        /// <summary>Loads a scene now, as at the end of a frame.</summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (var root in roots.Where(r => !r.kept).ToList()) DestroyNow(root);
            LoadedScene = buildIndex;
            var before = roots.ToList();
            building = true;
            try { scenes[buildIndex](); }
            finally { building = false; }
            foreach (var root in roots.Except(before).ToList()) if (root.active) Activate(root);
        }

        /// <summary>Runs one frame: the host's own destroys since the last frame, then Start,
        /// FixedUpdate, Update, Photon replies, coroutines, Invoke timers, OnGUI, end-of-frame
        /// coroutines, then due destroys and a pending scene load.</summary>
        public static void Frame(float deltaTime = 0.1f)
        {
            DestroyDue();
            FrameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> Running() => Behaviours().Where(b => b.on).ToList();
            for (var fresh = Running().Where(b => !b.started).ToList(); fresh.Count > 0; fresh = Running().Where(b => !b.started).ToList())
                foreach (var b in fresh) { b.started = true; if (Object.Alive(b)) Call(b, "Start", new object[0]); }
            // FixedUpdate runs once per Frame whatever deltaTime is, while Unity runs it zero or
            // more times per fixed timestep. LateUpdate is never called.
            foreach (var b in Running()) if (Object.Alive(b)) Call(b, "FixedUpdate", new object[0]);
            foreach (var b in Running()) if (Object.Alive(b)) Call(b, "Update", new object[0]);
            foreach (var reply in incoming.ToList()) { incoming.Remove(reply); reply(); }
            foreach (var r in routines.ToList())
                if (!r.endOfFrame && FrameCount >= r.frame && Time.time >= r.until) Step(r);
            foreach (var t in timers.ToList())
                if (timers.Contains(t) && Time.time >= t.next)
                {
                    if (t.rate < 0) timers.Remove(t); else t.next += t.rate;
                    Call(t.owner, t.method, new object[0]);
                }
            foreach (var b in Running()) if (Object.Alive(b)) Call(b, "OnGUI", new object[0]);
            atEndOfFrame = true;
            foreach (var r in routines.ToList()) if (r.endOfFrame && FrameCount >= r.frame) { r.endOfFrame = false; Step(r); }
            atEndOfFrame = false;
            DestroyDue();
            if (pendingScene >= 0) { int index = pendingScene; pendingScene = -1; LoadScene(index); }
        }

        static void DestroyDue()
        {
            foreach (var d in doomed.ToList()) if (d.due <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
        }

        public static void Run(float seconds, float deltaTime = 0.1f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Frame(deltaTime);
        }

        /// <summary>Delivers OnTriggerEnter (or OnTriggerExit) between two objects' colliders, both
        /// ways, unless the layer matrix ignores the pair.</summary>
        public static void Trigger(GameObject a, GameObject b, bool exit = false)
        {
            if (Physics.GetIgnoreLayerCollision(a.layer, b.layer)) return;
            string message = exit ? "OnTriggerExit" : "OnTriggerEnter";
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                if (Object.Alive(self) && Object.Alive(other) && other.GetComponent<Collider>() is Collider c) self.SendMessage(message, c);
        }

        /// <summary>Forgets every object, scene, timer, touch and layer setting; prefs follow PERSISTENT_DATA_PATH.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToList()) DestroyNow(root);
            roots.Clear(); routines.Clear(); timers.Clear(); incoming.Clear(); doomed.Clear(); scenes.Clear(); resources.Clear();
            touches = new Touch[0];
            pendingScene = LoadedScene = -1;
            FrameCount = 0;
            Time.time = 0;
            QuitRequested = false;
            Physics.Reset();
        }

        // ---- the engine's own machinery ----

        internal static Object Resource(string name) => resources.TryGetValue(name, out var o) ? o : null;
        internal static void RequestScene(int index) => pendingScene = index;

        internal static GameObject RootOf(Object o)
        {
            var t = (o as GameObject ?? ((Component)o).gameObject).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        internal static bool InScene(GameObject go) => Object.Alive(go) && roots.Contains(RootOf(go));

        internal static IEnumerable<GameObject> SceneObjects()
        {
            IEnumerable<GameObject> Walk(GameObject g) => g.active ? new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Walk(c.gameObject))) : Enumerable.Empty<GameObject>();
            return roots.ToList().SelectMany(Walk);
        }

        internal static List<MonoBehaviour> Behaviours() => SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();

        internal static void Created(GameObject go) => roots.Add(go);

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour && !building && InScene(c.gameObject) && c.gameObject.activeInHierarchy) Wake(c.gameObject, false);
        }

        static void Wake(GameObject go, bool recurse)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", new object[0]); }
                if (mb.on && !mb.live && Object.Alive(mb) && go.activeInHierarchy) { mb.live = true; Call(mb, "OnEnable", new object[0]); }
            }
            if (recurse) foreach (Transform child in go.transform) if (child.gameObject.active) Wake(child.gameObject, true);
        }

        internal static void Activate(GameObject go) => Wake(go, true);

        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable", new object[0]); }
                routines.RemoveAll(r => r.owner == mb);
            }
            foreach (Transform child in go.transform) if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || !InScene(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (mb.on && !mb.live) { mb.live = true; Call(mb, "OnEnable", new object[0]); }
            else if (!mb.on && mb.live) { mb.live = false; Call(mb, "OnDisable", new object[0]); }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.Alive(obj)) doomed.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.destroyed = true;
                if (go.transform.parent is null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
                return;
            }
            var comp = (Component)obj;
            if (comp is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable", new object[0]); }
                if (mb.awoken) Call(mb, "OnDestroy", new object[0]);
                routines.RemoveAll(r => r.owner == mb);
                timers.RemoveAll(r => r.owner == mb);
            }
            comp.destroyed = true;
            if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
        }

        internal static T Clone<T>(T original, Vector3? position) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject Copy(GameObject src, Transform parent)
            {
                var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
                if (parent != null) go.transform.SetParent(parent);
                map[src] = go;
                for (int i = 0; i < src.components.Count; i++)
                    map[src.components[i]] = i == 0 ? go.transform : go.AddComponent(src.components[i].GetType());
                var (st, dt) = (src.transform, go.transform);
                (dt.localPosition, dt.localScale, dt.eulerAngles) = (st.localPosition, st.localScale, st.eulerAngles);
                ((RectTransform)dt).offsetMax = ((RectTransform)st).offsetMax;
                foreach (Transform child in src.transform) Copy(child.gameObject, go.transform);
                return go;
            }
            var clone = Copy(source, null);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            building = wasBuilding;
            if (position.HasValue) clone.transform.position = position.Value;
            if (!building && clone.active) Activate(clone);
            return (T)map[original];
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).on = b.on;
            // Every field is copied, private ones included, while Unity's Instantiate copies only
            // serialized fields. UnityEvent fields keep the clone's own new event, so listeners
            // added in code are not carried over.
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(src);
                    if (v is Events.UnityEvent) continue;
                    if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                    else if (v is Material m) v = m.Copy();
                    else if (v is Object[] arr)
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++) if (copy[i] != null && map.TryGetValue(copy[i], out var e)) copy[i] = e;
                        v = copy;
                    }
                    f.SetValue(dst, v);
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            if (!routines.Contains(r)) return;
            if (!Object.Alive(r.owner) || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); return; }
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Report(r.owner, e); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.frame = FrameCount + 1;
            r.until = 0;
            if (r.it.Current is WaitForSeconds w) r.until = Time.time + w.seconds;
            else if (r.it.Current is WaitForEndOfFrame) { r.endOfFrame = true; r.frame = atEndOfFrame ? FrameCount + 1 : FrameCount; }
        }

        internal static void AddTimer(MonoBehaviour owner, string method, float time, float rate) =>
            timers.Add(new Timer { owner = owner, method = method, next = Time.time + time, rate = rate });

        /// <summary>Calls the most derived method of that name, at any visibility, with the arguments
        /// or with none where it takes none; an IEnumerator it returns runs as a coroutine.</summary>
        public static void Call(MonoBehaviour target, string methodName, object[] args)
        {
            MethodInfo method = null;
            for (var t = target.GetType(); method == null && t != null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && (m.GetParameters().Length == args.Length || m.GetParameters().Length == 0));
            if (method == null) return;
            try
            {
                var result = method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e) { Report(target, e.InnerException); }
        }

        static void Report(MonoBehaviour where, Exception e) => Console.Error.WriteLine("Exception in " + where.GetType().Name + ": " + e);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Toggle : Selectable
    {
        bool on = true;
        /// <summary>
        /// Listeners get no argument here, while Unity's onValueChanged passes the new bool value.
        /// </summary>
        public Events.UnityEvent onValueChanged = new Events.UnityEvent();

        /// <summary>Setting a different value raises onValueChanged.</summary>
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(); } }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    // The request is sent, and answered, within SendWebRequest.
    public class UnityWebRequest : IDisposable
    {
        string url;
        WWWForm form;
        UnityEngine.Web reply;

        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest { url = uri, form = formData };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            reply = UnityEngine.Web.Send(url, form);
            downloadHandler = new DownloadHandler { data = reply.Data, text = reply.Text };
            return new UnityWebRequestAsyncOperation();
        }

        public DownloadHandler downloadHandler { get; private set; }
        public bool isNetworkError => reply.NetworkError;
        public bool isHttpError => reply.Status >= 400;
        public string error => reply.Error;
        public void Dispose() { }
    }
}

namespace UnityEngine.EventSystems
{
    // Imported by the scripts; nothing of it is called.
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.XR.WSA.Input
{
    // Imported by the scripts; nothing of it is called.
    public static class InteractionManager { }
}

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Engine.Resource(path);
    }
}
