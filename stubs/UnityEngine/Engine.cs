// Stand-in for the Unity engine's player loop: not Unity's code, and not part of Unity's API. The host program
// calls it to play the engine's part: register the scenes it builds, build prefab assets, and run frames
// (Start, FixedUpdate with the physics step every 0.02 s of scaled time, Update, coroutines and Invoke,
// LateUpdate, OnGUI, then the destroys due).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>While true, new GameObjects are prefab assets: outside the scene, with no lifecycle.</summary>
        public static bool buildingAssets;
        /// <summary>Exceptions the game's scripts threw.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static Action<string> onLog;

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<GameObject> pendingAwake = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int deferDepth;
        static float fixedAccumulator;

        class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
        }

        public static T Asset<T>(Func<T> build)
        {
            bool was = buildingAssets;
            buildingAssets = true;
            try { return build(); }
            finally { buildingAssets = was; }
        }

        /// <summary>Clears the scene, the clock and the input: a fresh start (PlayerPrefs stay).</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            scene.Clear(); behaviours.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear();
            destroys.Clear(); sceneBuilders.Clear(); loads.Clear(); errors.Clear();
            Physics.Reset();
            Input.Reset();
            Time.Reset();
            fixedAccumulator = 0f;
            deferDepth = 0;
            buildingAssets = false;
            Application.Reset();
        }

        /// <summary>The builder of a scene; one registered as "*" builds any scene not named otherwise.</summary>
        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }
        internal static bool HasScene(string name) { return sceneBuilders.ContainsKey(name) || sceneBuilders.ContainsKey("*"); }

        /// <summary>Loads a scene at once: the objects built get Awake and OnEnable after all are built.</summary>
        public static void LoadScene(string name, bool additive = false)
        {
            // Unity finishes a synchronous scene load only at the next frame. Here the old roots
            // are destroyed and the new scene is built and woken inside this call.
            if (!additive)
            {
                foreach (GameObject go in scene.ToArray())
                {
                    if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
                }
                Application.loadedLevelNameValue = name;
            }
            Action build;
            if (!sceneBuilders.TryGetValue(name, out build) && !sceneBuilders.TryGetValue("*", out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
            Defer(build);
        }

        /// <summary>Runs the action with the lifecycle held back, then wakes what it made, as a scene load does.</summary>
        public static void Defer(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            if (deferDepth == 0) FlushAwake();
        }

        internal static AsyncOperation LoadAsync(string name, bool additive)
        {
            AsyncOperation op = new AsyncOperation();
            op.onDone = () => LoadScene(name, additive);
            loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        /// <summary>One frame of dt seconds of real time.</summary>
        public static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            foreach (var load in loads.ToArray())
            {
                // a scene streams in over a few frames
                load.Value.progressValue = Math.Min(1f, load.Value.progressValue + 0.25f);
                if (load.Value.isDone)
                {
                    loads.Remove(load);
                    load.Value.onDone();
                }
            }
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixed();
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                ResumeCoroutines(true);
                Time.EndFixed();
            }
            Broadcast("Update");
            RunInvokes();
            ResumeCoroutines(false);
            Broadcast("LateUpdate");
            GUI.labels.Clear();
            Broadcast("OnGUI");
            RunDestroys();
            Input.EndFrame();
        }

        /// <summary>Runs frames of 1/60 s until the seconds have passed.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += 1f / 60f) Frame(1f / 60f);
        }

        // ---- scene bookkeeping ----
        internal static void Register(GameObject go)
        {
            scene.Add(go);
            if (deferDepth > 0) pendingAwake.Add(go);
        }
        internal static GameObject[] SceneObjects() { return scene.ToArray(); }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            Deserialized(mb);
            if (c.gameObject.isAsset) return;
            behaviours.Add(mb);
            if (deferDepth > 0) { if (!pendingAwake.Contains(c.gameObject)) pendingAwake.Add(c.gameObject); }
            else if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>As Unity loads a script, its serialized arrays, lists and strings are never null.</summary>
        static void Deserialized(MonoBehaviour mb)
        {
            for (Type t = mb.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only strings, arrays and Lists are filled in here. A null field of one of
                    // the game's own [Serializable] classes stays null, whereas Unity's loader
                    // gives it a fresh instance.
                    if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(mb) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(mb, "");
                    else if (f.FieldType.IsArray) f.SetValue(mb, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(f.FieldType));
                }
            }
        }

        static void FlushAwake()
        {
            List<GameObject> woken = new List<GameObject>(pendingAwake);
            pendingAwake.Clear();
            foreach (GameObject go in woken)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.awoken && !mb.destroyed) Wake(mb);
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            foreach (GameObject g in Subtree(go))
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    if (nowActive)
                    {
                        if (deferDepth > 0) { if (!pendingAwake.Contains(g)) pendingAwake.Add(g); }
                        else if (!mb.awoken) Wake(mb);
                        else if (mb.enabled) Call(mb, "OnEnable", null);
                    }
                    else
                    {
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
                        StopCoroutines(mb);
                    }
                }
            }
        }

        /// <summary>The object and its descendants that follow its active state (children set inactive are left out).</summary>
        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children)
                {
                    if (child.gameObject.activeSelfValue) list.Add(child.gameObject);
                }
            }
            return list;
        }

        internal static void EnabledChanged(Behaviour b, bool on)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy) return;
            Call(mb, on ? "OnEnable" : "OnDisable", null);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    destroys.Remove(d);
                    if (d.Key) DestroyNow(d.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> all = new List<GameObject> { go };
                for (int i = 0; i < all.Count; i++) foreach (Transform c in all[i].transform.children) all.Add(c.gameObject);
                bool active = go.activeInHierarchy;
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray()) Retire(c, active && g.activeInHierarchy);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    scene.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            // A Transform passed here is silently ignored, while Unity refuses to destroy a
            // Transform and logs an error.
            if (comp != null && !(comp is Transform))
            {
                Retire(comp, comp.gameObject.activeInHierarchy);
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
        }

        static void Retire(Component c, bool active)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (mb.awoken)
            {
                if (active && mb.enabled) Call(mb, "OnDisable", null);
                Call(mb, "OnDestroy", null);
            }
            StopCoroutines(mb);
            invokes.RemoveAll(i => i.owner == mb);
            behaviours.Remove(mb);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the named method if the behaviour has it; a routine it returns runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.started) { Begin(mb); if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue; }
                Call(mb, message, null);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Begin(mb);
            }
        }

        static void Begin(MonoBehaviour mb)
        {
            mb.started = true;
            Call(mb, "Start", null);
        }

        /// <summary>Sends a physics message to the behaviours of an object (OnTriggerEnter, OnCollisionEnter...).</summary>
        internal static void Notify(GameObject go, string message, object value)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.awoken && go.activeInHierarchy) Call(mb, message, value);
            }
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, lastFrame = Time.frameCount };
            c.stack.Push(routine);
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                c.waitingFor = y;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        static void ResumeCoroutines(bool fixedStep)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
                if (!c.owner.gameObject.activeInHierarchy) continue;
                object w = c.waitingFor;
                bool ready;
                if (w is WaitForFixedUpdate) ready = fixedStep;
                else if (fixedStep) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= c.resumeAt;
                else if (w is Coroutine) ready = ((Coroutine)w).done;
                else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
                else ready = Time.frameCount > c.lastFrame;
                if (!ready) continue;
                c.lastFrame = Time.frameCount;
                Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == owner) { c.done = true; coroutines.Remove(c); }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeCall { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (call.at > Time.time || !invokes.Contains(call)) continue;
                if (call.repeat > 0f) call.at += call.repeat;
                else invokes.Remove(call);
                if (!call.owner.destroyed && call.owner.gameObject.activeInHierarchy) Call(call.owner, call.method, null);
            }
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            bool wasAssets = buildingAssets;
            buildingAssets = false;
            try
            {
                Defer(() =>
                {
                    clone = CloneTree(source, map);
                    clone.name = source.name + "(Clone)";
                    foreach (var pair in map.ToArray())
                    {
                        if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                    }
                    clone.transform.position = position ?? source.transform.position;
                    clone.transform.rotation = rotation ?? source.transform.rotation;
                    clone.transform.localScale = source.transform.localScale;
                });
            }
            finally { buildingAssets = wasAssets; }
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                Added(copy);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        /// <summary>
        /// Copies what Unity serializes: every field of the engine's own types; of the game's types, the public
        /// fields and [SerializeField] ones. References into the original hierarchy lead into the clone.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Transform)) continue;
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(from);
                    if (!engineType && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, CloneValue(value, map, 0));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any struct counts as serializable here, even one without [Serializable]. Unity
            // leaves such a struct out of the copy, so the clone keeps its default value.
            if (t.IsValueType) return true;
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (t.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CloneValue(src.GetValue(i), map, depth + 1), i);
                return dst;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList dst = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) dst.Add(CloneValue(item, map, depth + 1));
                return dst;
            }
            // Nested serializable objects are copied only while depth is below 8. Deeper ones are
            // shared with the original, whereas Unity's serializer copies down to 10 levels.
            if (t.IsSerializable && depth < 8 && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Every field of a nested object is copied here, private ones without
                    // [SerializeField] included. Unity copies only the fields it serializes, so
                    // the others keep the values the constructor gives them.
                    if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
                }
                return copy;
            }
            return value;
        }
    }
}
