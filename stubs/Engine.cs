// Stand-in for the Unity player loop, driven by the host: scenes registered by build index,
// simulated frames (Update, FixedUpdate with physics, coroutines, Invoke, tweens, LateUpdate,
// end-of-frame destroys and scene loads), taps, and the kept log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static bool creatingAssets, building;
        static int pendingScene = -1;
        static float fixedTime;
        internal static int tapFrame = -1;

        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>();
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static Action<string> LogWriter;
        public static string PrefsPath = "prefs.txt";
        public static string DataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');

        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

        /// <summary>Objects made inside build become prefabs: assets outside every scene.</summary>
        public static void CreateAssets(Action build)
        {
            creatingAssets = true;
            try { build(); } finally { creatingAssets = false; }
        }

        /// <summary>Drops every object and starts over from a scene, as a new launch would.</summary>
        public static void Start(int scene)
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(root);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); DG.Tweening.Tween.all.Clear(); destroyQueue.Clear();
            Log.Clear(); Exceptions.Clear();
            PlayerPrefs.Load();
            Time.time = 0; Time.frameCount = 0; fixedTime = 0;
            LoadNow(scene);
        }

        public static void Advance(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        public static IEnumerable<GameObject> Roots() => objects.Where(o => o.transform.parent == null).ToList();

        /// <summary>An active object by path from a root; "name[2]" picks the third child of that name.</summary>
        public static GameObject FindPath(string path)
        {
            IEnumerable<Transform> level = Roots().Select(o => o.transform);
            Transform t = null;
            foreach (string part in path.Split('/'))
            {
                int at = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
                string name = at < 0 ? part : part.Substring(0, at);
                int index = at < 0 ? 0 : int.Parse(part.Substring(at + 1, part.Length - at - 2));
                t = level.Where(c => c.name == name).Skip(index).FirstOrDefault();
                if (t == null) return null;
                level = t.children;
            }
            return t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        /// <summary>A finger's press and release on an active object, then one frame.</summary>
        public static bool Tap(string path)
        {
            GameObject go = FindPath(path);
            if (go == null) { Debug.Log("tap: no active object at " + path); return false; }
            var data = new EventSystems.PointerEventData();
            foreach (var h in go.GetComponents<EventSystems.IPointerDownHandler>()) Guard(() => h.OnPointerDown(data));
            foreach (var h in go.GetComponents<EventSystems.IPointerUpHandler>()) Guard(() => h.OnPointerUp(data));
            foreach (var h in go.GetComponents<EventSystems.IPointerClickHandler>()) Guard(() => h.OnPointerClick(data));
            UI.Button button = go.GetComponent<UI.Button>();
            if (button != null && button.enabled) Guard(() => button.onClick.Invoke());
            tapFrame = Time.frameCount + 1;
            Frame();
            return true;
        }

        internal static void Guard(Action action)
        {
            try { action(); } catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-4f)
            {
                fixedTime += Time.fixedDeltaTime;
                foreach (Behaviour b in Running()) if (b.enabledCalled) Guard(b.OnEngineFixedUpdate);
                Guard(Physics2D.Step);
            }
            // Start runs after this frame's fixed steps, and those steps leave out behaviours not
            // yet started. So a new behaviour's first FixedUpdate comes at the earliest a frame
            // after its Start, whereas Unity calls Start before the fixed steps of the same frame.
            foreach (Behaviour b in behaviours.ToList())
                if (!b.started && b.enabledCalled && !b.destroyed) { b.started = true; Guard(b.OnEngineStart); }
            foreach (Behaviour b in Running()) if (b.enabledCalled) Guard(b.OnEngineUpdate);
            foreach (Invocation inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(inv);
                // FindMethod falls back to a one-parameter method when there is no parameterless
                // one, and InvokeMethod then passes that parameter's default value. Unity's Invoke
                // only calls methods without parameters.
                if (inv.owner) Guard(() => InvokeMethod(FindMethod(inv.owner.GetType(), inv.method, false), inv.owner, null, false));
            }
            StepCoroutines(false);
            DG.Tweening.Tween.UpdateAll();
            foreach (Behaviour b in Running()) if (b.enabledCalled) Guard(b.OnEngineLateUpdate);
            StepCoroutines(true);
            foreach (GameObject go in destroyQueue.ToList()) DestroyNow(go);
            destroyQueue.Clear();
            if (pendingScene >= 0) LoadNow(pendingScene);
        }

        static IEnumerable<Behaviour> Running() => behaviours.Where(b => b.started && b.enabledCalled && !b.destroyed).ToList();

        internal static void LoadScene(int index) => pendingScene = index;

        static void LoadNow(int index)
        {
            pendingScene = -1;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(root);
            int first = objects.Count;
            building = true;
            try { Scenes[index](); } finally { building = false; }
            foreach (GameObject root in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
                if (root.activeInHierarchy) ActiveChanged(root, true);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building || go.IsAsset) return;
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                GameObject o = t.gameObject;
                if (o.activeInHierarchy != nowActive || o.destroyed) continue;
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                {
                    if (nowActive)
                    {
                        if (!b.awoken) { b.awoken = true; Guard(b.OnEngineAwake); }
                        if (b.isEnabled && !b.enabledCalled && o.activeInHierarchy) { b.enabledCalled = true; Guard(b.OnEngineEnable); }
                    }
                    else
                    {
                        if (b.enabledCalled) { b.enabledCalled = false; Guard(b.OnEngineDisable); }
                        coroutines.RemoveAll(c => c.owner == b);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || b.gameObject.IsAsset || !b.gameObject.activeInHierarchy) return;
            if (b.isEnabled && !b.enabledCalled) { b.enabledCalled = true; Guard(b.OnEngineEnable); }
            else if (!b.isEnabled && b.enabledCalled) { b.enabledCalled = false; Guard(b.OnEngineDisable); }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            foreach (FieldInfo f in SerializedFields(type))
                if (f.GetValue(c) == null && (f.FieldType.IsArray || typeof(IList).IsAssignableFrom(f.FieldType)))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            go.components.Add(c);
            if (!go.IsAsset && c is Behaviour b)
            {
                behaviours.Add(b);
                if (!building && go.activeInHierarchy)
                {
                    b.awoken = true; Guard(b.OnEngineAwake);
                    if (b.isEnabled) { b.enabledCalled = true; Guard(b.OnEngineEnable); }
                }
            }
            return c;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            bool stub = type.Assembly == typeof(Engine).Assembly;
            for (Type t = type; t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                if (t != typeof(MonoBehaviour))
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !f.IsInitOnly && (stub || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                            yield return f;
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = (original as Component)?.gameObject ?? (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in SerializedFields(from.GetType()))
                        f.SetValue(pair.Value, CopyValue(f.GetValue(from), map));
            copy.transform.SetParent(parent, false);
            foreach (Transform t in copy.transform.SelfAndDescendants())
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>())
                    if (!copy.IsAsset) behaviours.Add(b);
            if (!copy.IsAsset && copy.activeInHierarchy) ActiveChanged(copy, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform) { layer = source.layer, tag = source.tag };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            ct.localPos = st.localPos; ct.localEuler = st.localEuler; ct.scale = st.scale;
            if (st is RectTransform sr) ((RectTransform)ct).sizeDelta = sr.sizeDelta;
            map[st] = ct;
            foreach (Component c in source.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.children) CloneTree(child.gameObject, map).transform.SetParent(ct, false);
            return copy;
        }

        /// <summary>
        /// A field holding any other class, such as a plain serializable class, is shared between
        /// original and clone, and so are such items inside lists and arrays. Unity's Instantiate
        /// instead gives the clone its own copy of serialized class fields.
        /// </summary>
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) n.Add(CopyValue(item, map));
                return n;
            }
            return value;
        }

        internal static void Destroy(Object obj)
        {
            GameObject go = (obj as Component)?.gameObject ?? obj as GameObject;
            if (go != null && !destroyQueue.Contains(go)) destroyQueue.Add(go);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            List<Transform> tree = go.transform.SelfAndDescendants().ToList();
            foreach (Transform t in tree)
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>())
                    if (b.enabledCalled) { b.enabledCalled = false; Guard(b.OnEngineDisable); }
            foreach (Transform t in tree)
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>())
                    if (b.awoken) Guard(b.OnEngineDestroy);
            foreach (Transform t in tree)
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
                foreach (Component c in t.gameObject.components) { c.destroyed = true; if (c is Behaviour b) behaviours.Remove(b); }
            }
            go.transform.SetParent(null, false);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            if (methods.TryGetValue((type, name, withValue), out MethodInfo found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
                best = candidates.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0)) ?? candidates.FirstOrDefault();
            }
            return methods[(type, name, withValue)] = best;
        }

        internal static object InvokeMethod(MethodInfo m, object target, object value, bool withValue)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { withValue ? value : ps[0].HasDefaultValue ? ps[0].DefaultValue : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, false);
            if (m != null && m.GetParameters().Length == 0) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static int Send(GameObject go, string name, object value, bool withValue)
        {
            int received = 0;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = FindMethod(b.GetType(), name, withValue);
                if (m == null) continue;
                received++;
                Guard(() => InvokeMethod(m, b, value, withValue));
            }
            return received;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c)) continue;
                bool ready = c.wait is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && (c.wait is WaitForSeconds ? Time.time + 1e-4f >= c.until : Time.frameCount > c.frame && (!(c.wait is WWW w) || w.isDone));
                if (ready) Resume(c);
            }
        }

        static void Resume(Coroutine c)
        {
            try
            {
                while (c.stack.Count > 0)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                    c.wait = top.Current;
                    c.frame = Time.frameCount;
                    if (c.wait is WaitForSeconds s) c.until = Time.time + s.seconds;
                    if (c.wait is IEnumerator nested) { c.stack.Push(nested); continue; }
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            coroutines.Remove(c);
        }
    }
}
