// Stands in for the Unity engine core: the frame loop, scenes, time, input, logging and saved settings.
using System.Collections;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal class Timer(MonoBehaviour owner, string name, double due, float repeat)
        {
            public MonoBehaviour owner = owner;
            public string name = name;
            public double due = due;
            public float repeat = repeat;
        }

        internal static readonly List<GameObject> objects = new();
        internal static readonly List<MonoBehaviour> behaviours = new();
        internal static readonly List<Coroutine> routines = new();
        internal static readonly List<Timer> invokes = new();
        internal static readonly List<(double due, Object obj)> destroys = new();
        static readonly List<Component> pending = new();
        static readonly List<Action> posts = new();
        static readonly Dictionary<string, Action> scenes = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal static bool building;
        internal static string sceneName = "";
        static string nextScene;
        static AsyncOperation nextOp;
        static int loadFrame;
        static double fixedTime;
        const double Eps = 1e-4;

        public static bool QuitRequested { get; internal set; }
        public static IReadOnlyDictionary<string, object> Prefs => PlayerPrefs.Data;
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void Post(Action a) => posts.Add(a);
        public static void PressKey(KeyCode k) => Input.down.Add(k);

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (double t = 0; t < seconds - Eps; t += deltaTime) Step(deltaTime);
        }

        public static void Step(float deltaTime = 0.02f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.now += Time.deltaTime;
            var now = posts.ToArray();
            posts.Clear();
            foreach (var a in now) Try(a);
            foreach (var b in behaviours.ToArray())
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.dead) { b.started = true; Send(b, "Start"); }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - Eps; fixedTime -= Time.fixedDeltaTime)
            {
                var dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }
            Each("Update");
            foreach (var t in invokes.ToArray())
            {
                if (!t.owner) invokes.Remove(t);
                if (!t.owner || t.due > Time.now + Eps) continue;
                if (t.repeat > 0) t.due += t.repeat; else invokes.Remove(t);
                if (!Send(t.owner, t.name)) Debug.LogError($"Trying to Invoke method: {t.owner.GetType().Name}.{t.name} couldn't be called.");
            }
            foreach (var c in routines.ToArray())
                if (!c.done && c.owner && c.frame < Time.frameCount && Ready(c)) Resume(c);
            routines.RemoveAll(c => c.done || !c.owner);
            Each("LateUpdate");
            // Runs on every step of play here; Unity calls OnDrawGizmos only in the Editor, when
            // it draws the Scene view.
            foreach (var b in behaviours.ToArray())
                if (!b.dead && b.awoken && b.gameObject.activeInHierarchy) Send(b, "OnDrawGizmos");
            foreach (var d in destroys.ToArray())
                if (d.due <= Time.now + Eps) { destroys.Remove(d); Object.Destroy(d.obj); }
            if (nextScene != null && Time.frameCount >= loadFrame)
            {
                var (name, op) = (nextScene, nextOp);
                (nextScene, nextOp) = (null, null);
                foreach (var g in objects.ToArray())
                    if (g.transform.p is null && !g.keep) Kill(g);
                sceneName = name;
                building = true;
                try { scenes[name](); }
                finally { building = false; }
                var list = pending.ToArray();
                pending.Clear();
                Woke(list);
                if (op != null) (op.isDone, op.progress) = (true, 1);
            }
            Input.down.Clear();
        }

        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.dead = true;
                foreach (var c in g.comps) c.dead = true;
            }
            objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear();
            pending.Clear(); posts.Clear(); Input.down.Clear();
            (nextScene, nextOp, sceneName, building, fixedTime) = (null, null, "", false, 0);
            (Time.now, Time.deltaTime, Time.unscaledDeltaTime, Time.timeScale, Time.frameCount) = (0, 0, 0, 1, 0);
            Application.platform = RuntimePlatform.LinuxPlayer;
            QuitRequested = false;
            Physics.Clear();
        }

        internal static bool Load(string name, AsyncOperation op, int frames)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered.");
                return false;
            }
            (nextScene, nextOp, loadFrame) = (name, op, Time.frameCount + frames);
            return true;
        }

        static void Each(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && !b.dead && b.isActiveAndEnabled) Send(b, message);
        }

        static void Try(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e); }
        }

        // Components made while a builder runs wake after it; otherwise at once, if their object is active.
        internal static void Woke(IEnumerable<Component> made)
        {
            if (building) { pending.AddRange(made); return; }
            foreach (var c in made)
                if (c is MonoBehaviour b && !b.dead && b.gameObject.activeInHierarchy) On(b);
        }

        internal static void On(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.dead && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Off(MonoBehaviour b)
        {
            if (b.awoken && b.enabled) Send(b, "OnDisable");
            foreach (var c in routines) if (ReferenceEquals(c.owner, b)) c.done = true;
        }

        internal static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var ch in g.transform.children.ToArray()) Kill(ch.gameObject);
                bool active = g.activeInHierarchy;
                foreach (var c in g.comps.ToArray()) Gone(c, active);
                g.dead = true;
                g.transform.p?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                Gone(c, c.gameObject.activeInHierarchy);
                c.gameObject.comps.Remove(c);
            }
        }

        static void Gone(Component c, bool active)
        {
            if (c is MonoBehaviour b)
            {
                if (active) Off(b);
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.dead = true;
        }

        // A method of that name on the class chain, any visibility, with 0 or 1 parameter.
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            return m;
        }

        // Calls the named method if the behaviour has it (errors are logged, as the engine does); true if found.
        internal static bool Send(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e) b.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogError(e); }
            return true;
        }

        static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds => Time.now >= c.until - Eps,
            AsyncOperation op => op.isDone,
            Coroutine inner => inner.done,
            _ => true,
        };

        internal static void Resume(Coroutine c)
        {
            c.frame = Time.frameCount;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                c.wait = c.routine.Current is IEnumerator inner ? c.owner.StartCoroutine(inner) : c.routine.Current;
                if (c.wait is WaitForSeconds w) c.until = Time.now + w.seconds;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                c.done = true;
            }
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// A constant here, so the fixed step can't be changed; in Unity fixedDeltaTime is a
        /// settable property whose default is 0.02.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { D, F, Home }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new();
        /// <summary>
        /// True only for keys added by Engine.PressKey, until the end of the next Step, which
        /// clears them; unlike Unity, no keyboard is read.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// A plain field with no effect in this stub; in Unity, setting it controls whether the
        /// device screen may dim and sleep.
        /// </summary>
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Settable here, and put back to LinuxPlayer by Engine.Reset; in Unity this property is
        /// read-only and reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only sets Engine.QuitRequested, so the program keeps running; in a built player, Unity's
        /// Quit closes the application.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, as the warning and error variants do with a text prefix;
        /// Unity sends these messages to its console and log file.
        /// </summary>
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("WARNING: " + message);
        public static void LogError(object message) => Console.Out.WriteLine("ERROR: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        /// <summary>
        /// Draws nothing in this stub; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view while gizmos are
        /// being drawn.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    // Kept in the JSON file named by GAME_PREFS (read on first use, written on every change); in memory when unset.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string file;

        internal static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new();
                file = Environment.GetEnvironmentVariable("GAME_PREFS");
                if (File.Exists(file))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
                        data[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetInt32();
                return data;
            }
        }

        static void Set(string key, object value)
        {
            Data[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }
        public static void Save()
        {
            _ = Data;
            if (!string.IsNullOrEmpty(file)) File.WriteAllText(file, JsonSerializer.Serialize(data));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName, null, 0);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { progress = 0.9f };
            return Engine.Load(sceneName, op, 1) ? op : null;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
