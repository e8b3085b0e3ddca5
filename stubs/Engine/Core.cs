// Stands in for the Unity engine core: objects, game objects, components, behaviours and transforms.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool dead;
        string own;

        public string name
        {
            get => this is Component c ? c.gameObject.name : own;
            set { if (this is Component c) c.gameObject.name = value; else own = value; }
        }

        public override string ToString() => $"{name} ({GetType().FullName})";

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.dead) && (b is null || b.dead);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.dead;

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, position, rotation);

        static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var made = new List<Component>();
            var root = Copy(src, null, map, made);
            // Every instance field of each copied component is carried over, private fields and
            // dictionaries included. Unity's Instantiate copies only serialized fields, so there a
            // private field without SerializeField, or a dictionary, keeps its initial value.
            foreach (var (o, c) in map)
                if (o is Component && !(o is Transform))
                    foreach (var f in Fields(o.GetType())) f.SetValue(c, Remap(f.GetValue(o), map));
            root.name = src.name + "(Clone)";
            root.transform.position = position ?? src.transform.position;
            root.transform.rotation = rotation ?? src.transform.rotation;
            Engine.Woke(made);
            return (T)map[original];
        }

        static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            var g = new GameObject(s.name) { layer = s.layer, tag = s.tag, active = s.active };
            if (s.transform is RectTransform) g.AddComponent(typeof(RectTransform));
            Transform t = g.transform, st = s.transform;
            (t.localPosition, t.localRotation, t.localScale) = (st.localPosition, st.localRotation, st.localScale);
            if (parent != null) { t.p = parent; parent.children.Add(t); }
            map[s] = g;
            map[st] = t;
            foreach (var c in s.comps)
                if (!(c is Transform)) made.Add((Component)(map[c] = g.Make(c.GetType())));
            foreach (var ch in st.children) Copy(ch.gameObject, t, map, made);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fields = new();
        static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out var fs))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != typeof(Component); t = t.BaseType)
                    if (t != typeof(MonoBehaviour))
                        list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fields[type] = fs = list.ToArray();
            }
            return fs;
        }

        // Objects inside the copied hierarchy point to their copies; arrays, lists and dictionaries are copied.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case Array a:
                    var na = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    return na;
                case IList l:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(Remap(x, map));
                    return nl;
                case IDictionary d:
                    var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in d) nd[e.Key] = Remap(e.Value, map);
                    return nd;
                default: return v;
            }
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (!obj) return;
            if (t > 0) Engine.destroys.Add((Time.now + t, obj));
            else Engine.Kill(obj);
        }

        public static void DontDestroyOnLoad(Object target) =>
            (target as GameObject ?? ((Component)target).gameObject).transform.root.gameObject.keep = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new();
        internal bool active = true, keep;
        Transform tr;
        /// <summary>
        /// Any number is accepted here; Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be set here; Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            tr = (Transform)Make(typeof(Transform));
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !dead && active && (tr.p is null || tr.p.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active != value) Changing(() => active = value);
        }

        // Runs a change that may (de)activate this object's subtree, then sends Awake/OnEnable/OnDisable.
        internal void Changing(Action change)
        {
            var sub = new List<GameObject>();
            void Walk(GameObject g) { sub.Add(g); foreach (var c in g.tr.children) Walk(c.gameObject); }
            Walk(this);
            var was = sub.ConvertAll(g => g.activeInHierarchy);
            change();
            if (Engine.building) return;
            for (int i = 0; i < sub.Count; i++)
                if (sub[i].activeInHierarchy != was[i])
                    foreach (var b in sub[i].comps.OfType<MonoBehaviour>().ToArray())
                        if (was[i]) Engine.Off(b); else Engine.On(b);
        }

        internal Component Make(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            comps.Add(c);
            if (c is MonoBehaviour b) Engine.behaviours.Add(b);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (tr is RectTransform) return tr;
                var r = new RectTransform { gameObject = this, p = tr.p, children = tr.children };
                (r.localPosition, r.localRotation, r.localScale) = (tr.localPosition, tr.localRotation, tr.localScale);
                foreach (var c in r.children) c.p = r;
                if (tr.p != null) tr.p.children[tr.p.children.IndexOf(tr)] = r;
                comps[comps.IndexOf(tr)] = r;
                return tr = r;
            }
            var made = Make(type);
            Engine.Woke(new[] { made });
            return made;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            void Walk(GameObject g)
            {
                if (!g.activeInHierarchy) return;
                list.AddRange(g.comps.OfType<T>());
                foreach (var c in g.tr.children) Walk(c.gameObject);
            }
            Walk(this);
            return list.ToArray();
        }
        /// <summary>
        /// Inactive game objects are searched here too; Unity's version without includeInactive
        /// returns only components on active game objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.p)
                foreach (var c in t.gameObject.comps) if (c is T found) return found;
            return default;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            if (activeInHierarchy)
                foreach (var b in comps.OfType<MonoBehaviour>().ToArray())
                    found |= Engine.Send(b, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        // Active objects only; a name, or a path of names joined by '/' (a leading '/' means a root object).
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var g in Engine.objects)
                if (g.activeInHierarchy && Matches(g.tr, parts)) return g;
            return null;
        }

        static bool Matches(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (i == 0 && parts[0] == "") return t == null;
                if (t == null || t.name != parts[i]) return false;
                t = t.p;
            }
            return true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && b.awoken && !Engine.building && gameObject.activeInHierarchy)
                    Engine.Send(b, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Timer(this, methodName, Time.now + time, 0));
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Timer(this, methodName, Time.now + time, repeatRate));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);

        // Runs the body at once up to its first yield; the frame loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = this };
            Engine.routines.Add(c);
            Engine.Resume(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.Method(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.routines) if (ReferenceEquals(c.owner, this)) c.done = true;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal List<Transform> children = new();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => p is null ? localPosition : p.TransformPoint(localPosition);
            set => localPosition = p is null ? value : p.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => p is null ? localRotation : p.rotation * localRotation;
            set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// This stub has only a setter; Unity's localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent => p;
        public Transform root => p is null ? this : p.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Walks a copy of the child list taken at the start, so reparenting children during the
        /// loop does not change what is visited; Unity's enumerator reads children by index as it
        /// goes.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, p)) return;
            var (pos, rot, scale) = (position, rotation, lossyScale);
            gameObject.Changing(() =>
            {
                p?.children.Remove(this);
                p = parent;
                parent?.children.Add(this);
            });
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            var ps = parent is null ? Vector3.one : parent.lossyScale;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
        }

        // A direct child's name, or a path of names joined by '/'.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public Vector3 TransformPoint(Vector3 v)
        {
            var w = localPosition + localRotation * Vector3.Scale(localScale, v);
            return p is null ? w : p.TransformPoint(w);
        }

        public Vector3 InverseTransformPoint(Vector3 v)
        {
            var l = Quaternion.Inverse(localRotation) * ((p is null ? v : p.InverseTransformPoint(v)) - localPosition);
            return new Vector3(l.x / localScale.x, l.y / localScale.y, l.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
        }
    }

    public class RectTransform : Transform { }
}
