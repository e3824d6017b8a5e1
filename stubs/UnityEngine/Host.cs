// Stand-in for the Unity engine (not Unity's code): the host's side of the engine. It keeps the scene's
// objects, sends the messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy ...), runs coroutines, clones objects for Instantiate, builds and loads scenes and steps the
// frames. A program that plays the engine's part (the example, the tests) drives it through the public
// members here; the game's scripts never call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<double, Object>> timedDestroys = new List<KeyValuePair<double, Object>>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
        static bool loading;
        static int suspendAwake;
        static int pendingScene = -1;
        static GameObject mouseTarget;

        /// <summary>Seconds of real time one frame takes (scaled by Time.timeScale for game time).</summary>
        public static float FrameTime = 0.02f;

        /// <summary>Exceptions thrown by scripts' messages; like Unity, the frame goes on after logging them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static string ActiveSceneName { get; private set; } = "";
        public static int ActiveSceneIndex { get; private set; } = -1;

        internal static List<GameObject> Objects() { return new List<GameObject>(objects); }
        internal static List<Component> Components() { return new List<Component>(components); }

        // ---- scenes ----

        /// <summary>Adds a scene to the build, at the next build index, with the code that creates its objects.</summary>
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Opens a scene of the build now, as the player's start does.</summary>
        public static void OpenScene(string name) { OpenScene(scenes.FindIndex(s => s.Key == name)); }

        static void OpenScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene not in the build: " + index);
                return;
            }
            // Every root object is destroyed here, while Unity keeps objects marked
            // DontDestroyOnLoad across a load.
            foreach (GameObject go in Objects())
            {
                if (go.transform.parent == null && !go.isDestroyed) DestroyNow(go);
            }
            ActiveSceneName = scenes[index].Key;
            ActiveSceneIndex = index;
            Build(scenes[index].Value);
        }

        internal static void RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build");
            else pendingScene = index;
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count) Debug.LogError("Cannot load scene: invalid build index " + index);
            else pendingScene = index;
        }

        internal static int SceneCount { get { return scenes.Count; } }

        /// <summary>Creates objects as a scene file would: their fields are set before any Awake, then Awake and
        /// OnEnable run for every active one, all before any Start.</summary>
        public static void Build(Action build)
        {
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (Component c in Components())
            {
                if (!c.isDestroyed && c.owner.activeInHierarchy) Awaken(c);
            }
        }

        /// <summary>Ends every object, clears the engine's state and PlayerPrefs: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects())
            {
                if (go.transform.parent == null && !go.isDestroyed) DestroyNow(go);
            }
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            timedDestroys.Clear();
            scenes.Clear();
            Errors.Clear();
            pendingScene = -1;
            mouseTarget = null;
            ActiveSceneName = "";
            ActiveSceneIndex = -1;
            FrameTime = 0.02f;
            Time.ResetClock();
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Screen.width = 720;
            Screen.height = 1280;
            Physics2D.ResetMatrix();
            LayerMask.ResetNames();
            Application.ResetRecords();
            AndroidJavaObject.ResetRuntime();
        }

        // ---- input, as the player gives it ----

        public static void MoveMouse(Vector2 screenPosition) { Input.mousePosition = screenPosition; }

        public static void PressMouse(int button = 0) { Input.SetButton(button, true); }

        public static void ReleaseMouse(int button = 0) { Input.SetButton(button, false); }

        public static void PressKey(KeyCode key) { Input.SetKey(key, true); }

        public static void ReleaseKey(KeyCode key) { Input.SetKey(key, false); }

        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

        public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }

        // ---- frames ----

        /// <summary>Runs frames: Start for new scripts, fixed steps (FixedUpdate, physics, triggers), mouse
        /// messages, Update, coroutines, animations, LateUpdate, then pending destroys and scene loads.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            Time.BeginFrame(FrameTime);
            RunStarts();

            int steps = 0;
            // FixedUpdate runs at most 50 times per frame here; Unity bounds the catch-up through
            // Time.maximumDeltaTime instead.
            while (Time.NextFixedStep() && steps++ < 50)
            {
                RunStarts();
                CallAll("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.EndFixedSteps();

            RunStarts();
            SendMouseMessages();
            CallAll("Update");
            RunCoroutines();
            Animate();
            CallAll("LateUpdate");

            ProcessDestroys();
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                OpenScene(index);
            }
        }

        static void RunStarts()
        {
            foreach (Component c in Components())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.started && !mb.isDestroyed && mb.enabled && mb.owner.activeInHierarchy)
                {
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (Component c in Components())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.started && !mb.isDestroyed && mb.enabled && mb.owner.activeInHierarchy)
                {
                    Send(mb, message);
                }
            }
        }

        static void Animate()
        {
            foreach (Component c in Components())
            {
                var b = c as Behaviour;
                if (b != null && !b.isDestroyed && b.isActiveAndEnabled) b.Animate(Time.deltaTime);
            }
        }

        /// <summary>
        /// Only OnMouseDown and OnMouseUp are sent here; Unity also sends OnMouseEnter,
        /// OnMouseOver, OnMouseExit, OnMouseDrag and OnMouseUpAsButton.
        /// </summary>
        static void SendMouseMessages()
        {
            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = Physics.PickForMouse(Input.mousePosition);
                if (mouseTarget) SendToAll(mouseTarget, "OnMouseDown", null);
            }
            if (Input.GetMouseButtonUp(0) && mouseTarget)
            {
                GameObject target = mouseTarget;
                mouseTarget = null;
                SendToAll(target, "OnMouseUp", null);
            }
        }

        // ---- messages ----

        static MethodInfo FindMessage(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            messageCache[key] = found;
            return found;
        }

        internal static object Send(Component target, string message, object argument = null)
        {
            MethodInfo m = FindMessage(target.GetType(), message);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, target.GetType().Name + "." + message);
                return null;
            }
        }

        internal static void Report(Exception e, string where)
        {
            Errors.Add(e);
            Console.Error.WriteLine("[Exception] " + where + ": " + e);
        }

        /// <summary>Sends a message to every script on the object, as trigger and mouse messages are sent.</summary>
        internal static void SendToAll(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                if (!mb.isDestroyed && mb.awoken) Send(mb, message, argument);
            }
        }

        // ---- objects and components ----

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            components.Add(c);
            if (!loading && suspendAwake == 0 && go.activeInHierarchy) Awaken(c);
            return c;
        }

        internal static RectTransform MakeRect(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform rect) return rect;
            rect = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rect.owner = go;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
            rect.children.AddRange(old.children);
            foreach (Transform child in old.children) child.parentTransform = rect;
            go.components[go.components.IndexOf(old)] = rect;
            components[components.IndexOf(old)] = rect;
            go.transformComponent = rect;
            old.isDestroyed = true;
            return rect;
        }

        static void Awaken(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            if (b is MonoBehaviour) Send(b, "Awake");
            if (!b.isDestroyed && b.enabled && !b.enableSent && b.owner.activeInHierarchy)
            {
                SendEnable(b);
            }
        }

        static void SendEnable(Behaviour b)
        {
            b.enableSent = true;
            if (b is MonoBehaviour) Send(b, "OnEnable");
            else b.EngineEnabled();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading || !b.awoken || b.owner == null || !b.owner.activeInHierarchy) return;
            if (b.enabled && !b.enableSent)
            {
                SendEnable(b);
            }
            else if (!b.enabled && b.enableSent)
            {
                b.enableSent = false;
                if (b is MonoBehaviour) Send(b, "OnDisable");
            }
        }

        static void Hierarchy(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) Hierarchy(child.gameObject, into);
        }

        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject go)
        {
            var all = new List<GameObject>();
            Hierarchy(go, all);
            return all.ConvertAll(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy));
        }

        internal static void ActivationChanged(List<KeyValuePair<GameObject, bool>> before)
        {
            if (loading) return;
            foreach (var entry in before)
            {
                GameObject go = entry.Key;
                bool now = go.activeInHierarchy;
                if (now == entry.Value || go.isDestroyed) continue;
                foreach (Component c in new List<Component>(go.components))
                {
                    var b = c as Behaviour;
                    if (b == null || b.isDestroyed) continue;
                    if (now)
                    {
                        if (!b.awoken)
                        {
                            if (suspendAwake == 0) Awaken(b);
                        }
                        else if (b.enabled && !b.enableSent)
                        {
                            SendEnable(b);
                        }
                    }
                    else
                    {
                        if (b is MonoBehaviour mb) StopCoroutines(mb);
                        if (b.enableSent)
                        {
                            b.enableSent = false;
                            if (b is MonoBehaviour) Send(b, "OnDisable");
                        }
                    }
                }
            }
        }

        // ---- destroying ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f) timedDestroys.Add(new KeyValuePair<double, Object>(Time.time + delay, obj));
            else if (!obj.destroyPending)
            {
                obj.destroyPending = true;
                pendingDestroys.Add(obj);
            }
        }

        static void ProcessDestroys()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (Time.time >= timedDestroys[i].Key)
                {
                    ScheduleDestroy(timedDestroys[i].Value, 0f);
                    timedDestroys.RemoveAt(i);
                }
            }
            while (pendingDestroys.Count > 0)
            {
                Object obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                if (!obj.isDestroyed) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Hierarchy(go, all);
                foreach (GameObject g in all)
                {
                    foreach (Component c in new List<Component>(g.components)) EndBehaviour(c, g.activeInHierarchy);
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components)
                    {
                        c.isDestroyed = true;
                        components.Remove(c);
                    }
                    g.isDestroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here; Unity also refuses but logs an
                // error.
                if (c is Transform) return;
                EndBehaviour(c, c.owner.activeInHierarchy);
                c.isDestroyed = true;
                c.owner.components.Remove(c);
                components.Remove(c);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        static void EndBehaviour(Component c, bool active)
        {
            var b = c as Behaviour;
            if (b == null || b.isDestroyed) return;
            if (b is MonoBehaviour mb) StopCoroutines(mb);
            if (b.enableSent && active)
            {
                b.enableSent = false;
                if (b is MonoBehaviour) Send(b, "OnDisable");
            }
            if (b.awoken && b is MonoBehaviour) Send(b, "OnDestroy");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.isDestroyed) throw new MissingReferenceException("The object of type '" + owner.GetType().Name + "' has been destroyed but you are still trying to access it.");
            if (!owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner) co.done = true;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e, co.owner.GetType().Name + " coroutine");
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                // Any other yielded value, null included, resumes in the next frame's coroutine
                // pass. So an instruction such as Unity's WaitForFixedUpdate or WaitForEndOfFrame
                // also just waits one frame here.
                co.resumeTime = 0;
                co.resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds wait)
                {
                    co.resumeTime = Time.time + wait.seconds;
                    co.resumeFrame = 0;
                }
                else if (current is Coroutine other)
                {
                    if (other.done) continue;
                    co.waitingFor = other;
                }
                else if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in new List<Coroutine>(coroutines))
            {
                if (!co.done && (co.owner.isDestroyed || !co.owner.owner.activeInHierarchy)) co.done = true;
                if (co.done) continue;
                if (co.waitingFor != null)
                {
                    if (!co.waitingFor.done) continue;
                    co.waitingFor = null;
                }
                else if (Time.frameCount < co.resumeFrame || Time.time < co.resumeTime)
                {
                    continue;
                }
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneGameObject(go, position, rotation);
            if (original is Component c)
            {
                GameObject clone = CloneGameObject(c.owner, position, rotation);
                return clone.components[c.owner.components.IndexOf(c)];
            }
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneGameObject(GameObject original, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            suspendAwake++;
            try
            {
                clone = CloneTree(original, null, map);
                foreach (var pair in map)
                {
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                }
            }
            finally
            {
                suspendAwake--;
            }
            clone.name = original.name + "(Clone)";
            clone.transform.localPosition = position ?? original.transform.position;
            clone.transform.localRotation = rotation ?? original.transform.rotation;
            if (!loading && suspendAwake == 0)
            {
                var all = new List<GameObject>();
                Hierarchy(clone, all);
                foreach (GameObject g in all)
                {
                    foreach (Component c in new List<Component>(g.components))
                    {
                        if (!c.isDestroyed && g.activeInHierarchy) Awaken(c);
                    }
                }
            }
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            bool rect = original.transform is RectTransform;
            var go = new GameObject(original.name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = original.tag;
            go.layer = original.layer;
            if (!original.activeSelf) go.SetActive(false);
            map[original] = go;
            Transform from = original.transform, to = go.transform;
            map[from] = to;
            if (parent != null)
            {
                to.parentTransform = parent;
                parent.children.Add(to);
            }
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (from is RectTransform r) ((RectTransform)to).sizeDelta = r.sizeDelta;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.isDestroyed) continue;
                Component copy = Attach(go, c.GetType());
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
            }
            foreach (Transform child in from.children) CloneTree(child.gameObject, to, map);
            return go;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform)
        };

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(f.FieldType, engine)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type type, bool engine)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return type.GetArrayRank() == 1 && Serializable(type.GetElementType(), engine);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0], engine);
            if (type.IsValueType) return engine || type.Assembly == typeof(Object).Assembly || type.IsSerializable;
            return type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !type.IsInterface;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null is copied as null here. Unity's serializer would instead give a serializable
            // field an empty string, array or list, or a new instance of its class.
            if (value == null) return null;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.Assembly == typeof(Object).Assembly && type.IsValueType) return value;
            object clone = Activator.CreateInstance(type, true);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
