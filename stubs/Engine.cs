// Stand-in for the Unity engine's object model (not Unity itself): objects, components, the
// transform hierarchy, messages, Instantiate/Destroy and coroutines. Host runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Host.Instantiate(original);
        public static void Destroy(Object obj) { if (obj) Host.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj) Host.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.dontDestroy = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.Find(o => true))
            {
                T c = go.GetComponent<T>();
                if (c) return c;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, dontDestroy, isAsset;
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Host.assetMode;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            if (!isAsset) Host.objects.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => activeSelf_ && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only pending Awakes run when the object is switched on; unlike Unity, no OnEnable or
        /// OnDisable is sent on either change.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            activeSelf_ = value;
            if (value && activeInHierarchy) Host.RunPendingAwakes();
        }

        /// <summary>Creates and registers a component; its Awake waits in pendingAwakes.</summary>
        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !isAsset)
            {
                Host.behaviours.Add(mb);
                Host.pendingAwakes.Add(mb);
            }
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            if (c is MonoBehaviour mb && !isAsset && !Host.building && activeInHierarchy) Host.Awake(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault(c => !(c as Object).destroyed);
        public T[] GetComponents<T>() where T : class => components.OfType<T>().Where(c => !(c as Object).destroyed).ToArray();
        public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() where T : class
        {
            var result = new List<T>();
            Collect(this, result);
            return result.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> result) where T : class
        {
            if (!go.activeInHierarchy) return;
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, result);
        }

        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public Collider2D collider2D => GetComponent<Collider2D>();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) received |= Host.Call(mb, methodName, value, value != null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) =>
            Host.Find(o => o.name == name).FirstOrDefault();
    }

    public class Component : Object
    {
        GameObject gameObject_;
        public GameObject gameObject { get => gameObject_; internal set { gameObject_ = value; } }
        public Transform transform => gameObject.transform;
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public Rigidbody2D rigidbody2D => gameObject.rigidbody2D;
        public Collider2D collider2D => gameObject.collider2D;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() where T : class => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls no OnEnable or OnDisable in this stub, unlike Unity,
        /// where enabled is a property that sends them.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// The routine starts even on an inactive object here, while Unity refuses to start a
        /// coroutine there and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(co);
            Host.Step(co);
            return co;
        }
    }

    public class Transform : Component
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Stored only: rotation plays no part in position, lossyScale or the physics boxes here,
        /// unlike Unity, where a parent's rotation moves and turns its children.
        /// </summary>
        public Vector3 eulerAngles;

        public Transform parent
        {
            get => parent_;
            set { Vector3 pos = position, scale = lossyScale; SetParent(value, false); position = pos; localScale = Div(scale, parentScale); }
        }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (worldPositionStays) { parent = p; return; }
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
        }
        Vector3 parentScale => parent_ == null ? Vector3.one : parent_.lossyScale;
        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        public Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);
        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.position + Vector3.Scale(parent_.lossyScale, localPosition);
            set => localPosition = parent_ == null ? value : Div(value - parent_.position, parent_.lossyScale);
        }
        /// <summary>
        /// Only a direct child with that exact name is found; Unity's Transform.Find also accepts a
        /// path such as "a/b" through deeper children.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
        public Transform FindChild(string n) => Find(n);
        public void SetAsFirstSibling()
        {
            if (parent_ == null) return;
            parent_.children.Remove(this);
            parent_.children.Insert(0, this);
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        /// <summary>
        /// A stored rect, 100 by 100 by default and changed only by SetSizeWithCurrentAnchors; in
        /// Unity it is computed from the anchors, pivot and sizeDelta.
        /// </summary>
        public Rect rect = new Rect(0, 0, 100, 100);
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) rect.width = size; else rect.height = size;
        }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool done;
        internal List<Coroutine> waiters = new List<Coroutine>();
    }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// The host's side of the engine: the player and the tests drive frames, scene loads, input and
    /// assets through it.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingAwakes = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, object> assets = new Dictionary<string, object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        internal static bool building, assetMode;
        internal static string levelToLoad;
        public static int frameCount { get; private set; }
        public static bool quit { get; internal set; }
        public static string loadedLevel { get; private set; }

        /// <summary>Objects created inside build become prefabs: outside the scene, never awoken.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            assetMode = true;
            try { return build(); } finally { assetMode = false; }
        }
        public static void Register(string path, object asset) => assets[path] = asset;
        /// <summary>The active scene objects that match, in creation order.</summary>
        public static List<GameObject> Find(Func<GameObject, bool> match) => objects.Where(o => o.activeInHierarchy && match(o)).ToList();
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Clears the whole engine state, for a fresh start (tests).</summary>
        public static void Reset()
        {
            DestroyAll();
            objects.Clear(); behaviours.Clear(); pendingAwakes.Clear(); destroyQueue.Clear();
            coroutines.Clear(); assets.Clear(); scenes.Clear(); Input.touchList.Clear();
            Physics2D.Reset();
            Random.random = new System.Random(1);
            Time.time = 0; Time.timeScale = 1; frameCount = 0; quit = false; levelToLoad = null;
        }

        public static void LoadLevel(string name)
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && !go.dontDestroy && !go.destroyed) DestroyNow(go);
            loadedLevel = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            RunPendingAwakes();
            ProcessDestroys();
        }

        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly 1/60 s times timeScale, whereas Unity measures deltaTime
            // from real elapsed time.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Canvas.AlignAll();
            // Physics advances once per frame by the frame's deltaTime and no FixedUpdate is sent,
            // unlike Unity, which runs physics and FixedUpdate on a fixed timestep.
            Physics2D.Step(Time.deltaTime);
            foreach (MonoBehaviour mb in Ordered())
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start", null, false); }
            CallAll("Update");
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && (co.waitFor is WaitForSeconds ? Time.time >= co.resumeTime
                    : !(co.waitFor is WaitForEndOfFrame || co.waitFor is Coroutine) && co.resumeFrame <= frameCount))
                    Step(co);
            CallAll("LateUpdate");
            inEndOfFrame = true;
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.waitFor is WaitForEndOfFrame && co.resumeFrame <= frameCount) Step(co);
            inEndOfFrame = false;
            ProcessDestroys();
            if (levelToLoad != null) { string l = levelToLoad; levelToLoad = null; LoadLevel(l); }
            if (quit)
            {
                // As Unity quits: OnApplicationQuit, then every object left is destroyed with its OnDestroy.
                SendToAll("OnApplicationQuit", null);
                DestroyAll();
            }
            Input.EndFrame();
        }

        /// <summary>The project's script execution order: lower first, the rest in creation order.</summary>
        public static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
        static List<MonoBehaviour> Ordered() => behaviours.OrderBy(b => executionOrder.TryGetValue(b.GetType(), out int o) ? o : 0).ToList();

        static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in Ordered())
                if (mb.started && mb.isActiveAndEnabled) Call(mb, method, null, false);
        }

        /// <summary>Calls a method on every live behaviour, enabled or not (OnApplicationPause).</summary>
        public static void SendToAll(string method, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.awoken && !mb.destroyed) Call(mb, method, arg, arg != null);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            pendingAwakes.Remove(mb);
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake", null, false);
        }

        internal static void RunPendingAwakes()
        {
            if (building) return;
            foreach (MonoBehaviour mb in pendingAwakes.ToList())
                if (mb.gameObject.activeInHierarchy && !mb.gameObject.isAsset && !mb.destroyed) Awake(mb);
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>Invokes a method by name whatever its access; an exception is printed, not thrown.</summary>
        internal static bool Call(object target, string name, object arg, bool hasArg)
        {
            Type type = target.GetType();
            if (!methodCache.TryGetValue((type, name), out MethodInfo[] methods))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                methodCache[(type, name)] = methods = list.ToArray();
            }
            MethodInfo method = hasArg ? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) : null;
            method ??= methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null) return false;
            try { method.Invoke(target, method.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void Step(Coroutine co)
        {
            // Only destruction ends a coroutine here; in Unity, deactivating the owner's
            // GameObject also stops its coroutines.
            if (co.owner.destroyed || co.owner.gameObject.destroyed) { co.done = true; return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                foreach (Coroutine w in co.waiters) Step(w);
                return;
            }
            co.waitFor = co.routine.Current;
            co.resumeFrame = frameCount + 1;
            if (co.waitFor is WaitForSeconds w2) co.resumeTime = Time.time + w2.seconds;
            else if (co.waitFor is WaitForEndOfFrame) co.resumeFrame = inEndOfFrame ? frameCount + 1 : frameCount;
            else if (co.waitFor is Coroutine inner) { if (inner.done) Step(co); else inner.waiters.Add(co); }
        }
        static bool inEndOfFrame;

        static void DestroyAll() { foreach (GameObject go in objects.ToList()) DestroyNow(go); }

        internal static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform)) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) Call(mb, "OnDestroy", null, false);
                behaviours.Remove(mb);
                pendingAwakes.Remove(mb);
                foreach (Coroutine co in coroutines.Where(x => x.owner == mb).ToList()) { co.done = true; coroutines.Remove(co); }
            }
            c.destroyed = true;
        }

        internal static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasAsset = assetMode;
            assetMode = false;
            GameObject copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            var created = map.Values.OfType<MonoBehaviour>().ToList();
            if (!building)
                foreach (MonoBehaviour mb in created)
                    if (mb.gameObject.activeInHierarchy && !mb.destroyed) Awake(mb);
            assetMode = wasAsset;
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            bool rect = src.transform is RectTransform;
            var go = new GameObject(src.name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
            go.layer = src.layer;
            go.activeSelf_ = src.activeSelf_;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.eulerAngles = src.transform.eulerAngles;
            if (rect) ((RectTransform)go.transform).rect = ((RectTransform)src.transform).rect;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.Attach(c.GetType());
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            Assembly engine = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineType = t.Assembly == engine;
                    // Only public fields of project types are copied, with no check for
                    // SerializeField or NonSerialized; Unity copies serialized fields only,
                    // including private ones marked SerializeField.
                    if (!engineType && !f.IsPublic) continue;
                    object v = CopyValue(f.GetValue(from), map, engineType);
                    if (v != Skip) f.SetValue(to, v);
                }
        }

        static readonly object Skip = new object();
        static object CopyValue(object v, Dictionary<Object, Object> map, bool engineType)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array na = (Array)a.Clone();
                    for (int i = 0; i < na.Length && na.Rank == 1; i++) na.SetValue(CopyValue(a.GetValue(i), map, engineType), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(CopyValue(e, map, engineType));
                    return nl;
                case Events.UnityEvent e: return e.Copy(map);
                // Other reference values of project fields are shared with the original, while
                // Unity duplicates serializable plain classes by value when instantiating.
                default: return v is string || v.GetType().IsValueType || !engineType ? v : Skip;
            }
        }
    }
}
