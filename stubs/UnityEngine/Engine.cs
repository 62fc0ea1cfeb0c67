// Stand-in for the Unity engine: the player loop that the host drives. Messages by reflection, Instantiate's
// copy, activation, coroutines, deferred Destroy and scene loading happen here; nothing is rendered or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Action> endOfFrame = new List<Action>();
        internal static bool buildingAsset, holding;
        static List<Routine> routines = new List<Routine>();
        static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builds a scene's objects by name; set by the host.</summary>
        public static Action<string> sceneBuilder;
        public static string sceneName;
        public static int sceneLoads;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float until;
        }

        public static void Reset()
        {
            objects.Clear();
            pendingDestroy.Clear();
            endOfFrame.Clear();
            routines.Clear();
            pendingScene = null;
            sceneName = null;
            Time.time = 0;
            Input.Reset();
            PlayerPrefs.values = null;
            Resources.registered.Clear();
            EventSystems.EventSystem.current = null;
            EventSystems.EventSystem.pointerOverUI = false;
            RenderTexture.active = null;
            Application.isPlaying = true;
            Application.isEditor = false;
            Application.quitRequested = false;
        }

        /// <summary>Builds an object that belongs to no scene, as a prefab or an asset: it gets no messages.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            buildingAsset = true;
            try { return build(); } finally { buildingAsset = false; }
        }

        internal static void RequestScene(string name) => pendingScene = name;

        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray()) DestroyNow(go);
            objects.Clear();
            routines.Clear();
            pendingDestroy.Clear();
            sceneName = name;
            sceneLoads++;
            holding = true;
            try { sceneBuilder(name); } finally { holding = false; }
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.awoken && !mb.destroyed && go.activeInHierarchy) Wake(mb);
        }

        public static void Frame()
        {
            MonoBehaviour[] toStart;
            while ((toStart = Behaviours().Where(mb => !mb.started && mb.awoken && mb.isActiveAndEnabled).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour mb in toStart)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame, before Update, and LateUpdate is never
            // sent, unlike Unity, which runs FixedUpdate zero or more times per frame by the fixed
            // time step.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in Behaviours().Where(b => b.started).ToArray())
                    if (mb.isActiveAndEnabled) Send(mb, message);
            foreach (Routine r in routines.ToArray())
                if (!(r.wait is WaitForEndOfFrame) && Time.time + Time.deltaTime / 2 >= r.until) Step(r);
            foreach (Routine r in routines.ToArray())
                if (r.wait is WaitForEndOfFrame) Step(r);
            foreach (Object obj in pendingDestroy.ToArray()) DestroyNow(obj);
            pendingDestroy.Clear();
            foreach (Action action in endOfFrame.ToArray()) action();
            endOfFrame.Clear();
            Time.time += Time.deltaTime;
            Input.EndFrame();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>());

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            // A routine is dropped only when it is stepped while its object is inactive.
            // Deactivating and reactivating an object before that step lets its coroutines go on,
            // unlike Unity, which stops them at deactivation.
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
            {
                routines.Remove(r);
                return;
            }
            try
            {
                if (!r.body.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
                r.wait = r.body.Current;
                // Any yielded value other than WaitForSeconds or WaitForEndOfFrame, a nested
                // coroutine included, resumes one frame later, unlike Unity, which waits for a
                // yielded coroutine to finish.
                r.until = Time.time + (r.wait is WaitForSeconds w ? w.seconds : Time.deltaTime);
            }
            catch (Exception e)
            {
                routines.Remove(r);
                LogException(e);
            }
        }

        /// <summary>Calls a message on a behaviour: the most-derived declaration only, any access, as Unity does.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            if (holding || mb.destroyed) return;
            Type type = mb.GetType();
            if (!Application.isPlaying && !type.IsDefined(typeof(ExecuteInEditMode), true)) return;
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Behaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[(type, message)] = method;
            }
            try { method?.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        /// <summary>Sends a message to every active behaviour of one object.</summary>
        public static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb.isActiveAndEnabled) Send(mb, message, args);
        }

        public static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().ToArray())
                if (mb.isActiveAndEnabled) Send(mb, message);
        }

        internal static void LogException(Exception e)
        {
            // Only the exception's type, message and first stack line are logged, where Unity's
            // Debug.LogException logs the whole stack trace.
            string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + where);
        }

        internal static Component NewComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type needed in require.types)
                    if (go.GetComponent(needed) == null) AddComponent(go, needed);
            Component c = NewComponent(go, type);
            if (c is MonoBehaviour mb && !go.isAsset && !holding && go.activeInHierarchy) Wake(mb);
            return c;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.isActiveAndEnabled) Send(mb, "OnEnable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfValue == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfValue = value;
            if (go.isAsset || holding || was == go.activeInHierarchy) return;
            if (value) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.isAsset) Deactivate(go);
                DestroyTree(go);
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isActiveAndEnabled) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb.awoken) Send(mb, "OnDestroy");
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (!copy.isAsset && !holding && copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType()) { activeSelfValue = source.activeSelfValue };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component cc = c is Transform ? copy.transform : NewComponent(copy, c.GetType());
                map[c] = cc;
                // Values are copied by reference, so a list, a dictionary or an array of
                // non-Object elements ends up shared between original and copy, unlike Unity,
                // where the copy gets its own.
                foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(cc, f.GetValue(c));
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>What Instantiate copies: the engine's own state, and a script's public or [SerializeField] fields.</summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
        }

        /// <summary>Points every reference into the original hierarchy at its copy.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object value = f.GetValue(c);
                if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                {
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                    f.SetValue(c, copy);
                }
                else if (value is Events.UnityEvent ev) f.SetValue(c, ev.Copy(map));
            }
        }
    }
}
