// Stand-in for what the Unity player does around the scripts (no engine here): the host API, the frame loop,
// messages by name, copies for Instantiate, destroys, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> live = new List<GameObject>(); // in order of creation
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool buildingAssets;
        private static bool buildingLevel;
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        private static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        private static string nextLevel;
        internal static int frame; // frames stepped so far

        public static bool quitRequested;

        // GameObjects created while `build` runs are assets: not live, no messages, not found by Find/tags/physics.
        public static void RegisterAssets(Action build)
        {
            buildingAssets = true;
            try { build(); } finally { buildingAssets = false; }
        }

        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        internal static Object Load(string path) { return resources.TryGetValue(path, out Object asset) ? asset : null; }

        public static void RegisterLevel(string name, Action build) { levels[name] = build; }

        internal static void RequestLevel(string name) { nextLevel = name; }

        // Destroys the level's objects now (OnDestroy), runs the builder, then Awake for everything it built.
        public static void LoadLevelNow(string name)
        {
            nextLevel = null;
            if (!levels.TryGetValue(name, out Action build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in live.ToArray()) DestroyObject(go);
            doomed.Clear();
            coroutines.RemoveAll(c => c.done);
            Physics.Reset(false);
            buildingLevel = true;
            try { build(); } finally { buildingLevel = false; }
            foreach (GameObject go in live.ToArray())
                foreach (Component c in go.components.ToArray()) Wake(c);
        }

        // One frame of 0.02 game seconds: Start (first time), FixedUpdate, physics, Update, coroutines, LateUpdate,
        // destroys, then a level asked for by Application.LoadLevel.
        public static void Step()
        {
            frame++;
            var scripts = new List<MonoBehaviour>();
            foreach (GameObject go in live.ToArray())
                foreach (Component c in go.components) if (c is MonoBehaviour mb) scripts.Add(mb);
            foreach (MonoBehaviour mb in scripts) Call(mb, null);
            // Exactly one FixedUpdate pass and one physics step run each frame here; in Unity
            // their count per frame varies with the real frame time, from none to several.
            foreach (MonoBehaviour mb in scripts) Call(mb, "FixedUpdate");
            Physics.Simulate();
            foreach (MonoBehaviour mb in scripts) Call(mb, "Update");
            RunCoroutines();
            foreach (MonoBehaviour mb in scripts) Call(mb, "LateUpdate");
            for (int i = 0; i < doomed.Count;)
            {
                if (doomed[i].due > Time.time + 1e-4f) { i++; continue; }
                Object obj = doomed[i].obj;
                doomed.RemoveAt(i);
                DestroyNow(obj);
            }
            coroutines.RemoveAll(c => c.done);
            if (nextLevel != null) LoadLevelNow(nextLevel);
            Time.time = (float)(frame * (double)Time.deltaTime);
        }

        // Step() for that much game time (stops early if quit is requested).
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-3);
            for (int i = 0; i < frames && !quitRequested; i++) Step();
        }

        // For tests: destroys all live objects, forgets resources, levels, logs and coroutines, time 0.
        public static void Reset()
        {
            foreach (GameObject go in live.ToArray()) DestroyObject(go);
            live.Clear();
            coroutines.Clear();
            doomed.Clear();
            resources.Clear();
            levels.Clear();
            nextLevel = null;
            buildingAssets = buildingLevel = false;
            Physics.Reset(true);
            PlayerPrefs.Unload();
            Debug.logs.Clear();
            frame = 0;
            Time.time = 0f;
            quitRequested = false;
        }

        // `message` to every script of every live, active object that has it.
        public static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in live.ToArray())
                if (go.IsLive && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Send(c, message, args);
        }

        // As Unity looks a message up: by name from the most derived type towards the base, any visibility, and
        // only the first found is called. Exceptions are logged, never thrown. False if there is no such method.
        public static bool Send(Component target, string message, params object[] args)
        {
            if (!Object.Alive(target)) return false;
            MethodInfo[] found = Lookup(target.GetType(), message);
            if (found == null) return false;
            args = args ?? new object[0];
            MethodInfo m = Array.Find(found, f => f.GetParameters().Length == args.Length)
                ?? Array.Find(found, f => f.GetParameters().Length == 0) ?? found[0];
            ParameterInfo[] ps = m.GetParameters();
            object[] callArgs = ps.Length == 0 ? null : args;
            if (ps.Length == 1 && ps[0].ParameterType == typeof(object[]) && !(args.Length == 1 && (args[0] == null || args[0] is object[])))
                callArgs = new object[] { args }; // Broadcast("OnX", a, b) to OnX(object[] ab)
            try { m.Invoke(target, callArgs); }
            catch (TargetInvocationException e) { Debug.LogError(Describe(e.InnerException)); }
            catch (Exception e) { Debug.LogError("Failed to call " + message + " of " + target.GetType().Name + ": " + e.Message); }
            return true;
        }

        // The exception as .NET prints it, without the reflection frames of the call.
        private static string Describe(Exception e)
        {
            var lines = new List<string>(e.ToString().Split('\n'));
            lines.RemoveAll(l => l.TrimStart().StartsWith("at System.Reflection."));
            return string.Join("\n", lines);
        }

        private static MethodInfo[] Lookup(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            found = null;
            for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
            {
                var declared = new List<MethodInfo>();
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition) declared.Add(m);
                if (declared.Count > 0) found = declared.ToArray();
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            if (!go.IsLive || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Send(c, message, arg);
        }

        private static void Call(MonoBehaviour mb, string message)
        {
            if (!Usable(mb)) return;
            if (!mb.started)
            {
                mb.started = true;
                Send(mb, "Start");
                if (!Usable(mb)) return;
            }
            if (message != null) Send(mb, message);
        }

        private static bool Usable(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.IsLive && mb.gameObject.activeInHierarchy;
        }

        // Awake once a script is on a live, active object (after the whole level, while a level is being built).
        internal static void Wake(Component c)
        {
            if (buildingLevel || !(c is MonoBehaviour) || c.awoken || c.destroyed) return;
            if (!c.gameObject.IsLive || !c.gameObject.activeInHierarchy) return;
            // Only Awake is sent when a script wakes, here and for Instantiate; Unity follows it
            // at once with OnEnable for an enabled script, which this stub never sends.
            c.awoken = true;
            Send(c, "Awake");
        }

        private static void WakeTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        // Becoming active wakes the scripts; becoming inactive stops their coroutines.
        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (active == wasActive) return;
            // Going inactive sends no OnDisable here, and destroying sends none before OnDestroy;
            // Unity sends OnDisable to each enabled script in both cases.
            if (active) WakeTree(go);
            else foreach (Coroutine co in coroutines) if (!co.owner.gameObject.activeInHierarchy) co.done = true;
        }

        // ---- coroutines ----

        internal static void Advance(Coroutine co)
        {
            co.lastFrame = frame;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(Describe(e)); more = false; }
            if (!more) { co.done = true; return; }
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
            else if (co.wait is IEnumerator nested) co.wait = co.owner.StartCoroutine(nested);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == frame) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                bool ready;
                switch (co.wait)
                {
                    case WaitForSeconds _: ready = Time.time >= co.until - 1e-4f; break;
                    case Coroutine inner: ready = inner.done; break;
                    case WWW www: ready = www.isDone; break;
                    default: ready = true; break; // null: the next frame
                }
                if (ready) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, mb)) co.done = true;
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (!Object.Alive(obj)) return;
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && go.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            doomed.Add((obj, Time.time + delay));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is GameObject go) DestroyObject(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        private static void DestroyObject(GameObject go)
        {
            if (go.destroyed || go.dying) return;
            go.dying = true;
            foreach (Component c in go.components.ToArray()) if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) DestroyObject(child.gameObject);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            Transform t = go.transform;
            if (t.parentT != null) { t.parentT.children.Remove(t); t.parentT = null; }
            go.destroyed = true;
            live.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, (Vector3 position, Quaternion rotation)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject top = CopyTree(root, null, map);
            foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            top.name = root.name + "(Clone)";
            top.transform.localPos = pose.HasValue ? pose.Value.position : root.transform.position;
            top.transform.localRot = pose.HasValue ? pose.Value.rotation : root.transform.rotation;
            WakeTree(top);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, src.transform.GetType()) { tag = src.tag, activeSelf = src.activeSelf };
            Transform st = src.transform, dt = dst.transform;
            map[src] = dst;
            map[st] = dt;
            dt.localPos = st.localPos; dt.localRot = st.localRot; dt.localScl = st.localScl;
            if (parent != null) { dt.parentT = parent; parent.children.Add(dt); }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = dst;
                dst.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children) CopyTree(child.gameObject, dt, map);
            return dst;
        }

        // Every field the script declares (and its bases up to Component; the engine's own state is set above).
        private static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(Transform)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.GetValue(dst), map));
            }
        }

        // Objects inside the copied tree become their copies; arrays and List<> are new (their items mapped the same
        // way); values and strings are copied; any other object the new component made for itself (a Dictionary
        // from a field initializer, say) stays its own, else the reference is shared.
        private static object CopyValue(object value, object fresh, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array a when a.Rank == 1:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), null, map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, null, map));
                    return copy;
                default:
                    // Objects of other classes are not copied by value here: the clone keeps
                    // whatever its own field initializer made, or else shares the original's
                    // object; Unity's Instantiate copies the values of serialized [Serializable]
                    // class fields into new objects.
                    return value is string || value.GetType().IsValueType || fresh == null ? value : fresh;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } } // 50 frames per game second, whatever the wall clock
        public static float time { get; internal set; }
        public static int frameCount { get { return Engine.frame; } } // during a Step: that step's number (1 = first)
    }

    public static class Debug
    {
        public static readonly List<string> logs = new List<string>();

        public static void Log(object message) { Write(Text(message), false); }
        /// <summary>
        /// A warning is kept and printed just as a plain Log is, with nothing marking it; Unity
        /// records it as its own warning log type.
        /// </summary>
        public static void LogWarning(object message) { Write(Text(message), false); }
        public static void LogError(object message) { Write("ERROR: " + Text(message), true); }

        private static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        private static void Write(string entry, bool error)
        {
            logs.Add(entry);
            (error ? Console.Error : Console.Out).WriteLine(entry);
        }
    }
}
