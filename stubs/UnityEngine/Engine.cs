// Host-facing stand-in for the Unity player loop (not a Unity API): runs lifecycle messages, frames on a
// simulated clock, coroutines, Invoke, deferred destroys and scene loads. The host or a test drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float DefaultDeltaTime = 1f / 60f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<AsyncOperation> sceneOperations = new List<AsyncOperation>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static int prefabDepth;
        static bool inEndOfFrame;

        /// <summary>Exceptions thrown by game code inside engine callbacks: logged and kept, as the engine does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Scene names in build order, for build indices.</summary>
        public static readonly List<string> BuildScenes = new List<string>();

        /// <summary>Set by Application.Quit: the host stops its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised at the start of each frame, before any Update.</summary>
        public static event Action FrameStarted;

        /// <summary>Raised after every Update, before coroutines and Invokes.</summary>
        public static event Action FrameUpdated;

        /// <summary>Raised by Reset so that stand-ins clear their static state.</summary>
        public static event Action Resetting;

        /// <summary>Destroys every object, clears PlayerPrefs, time, input and scene state; the active scene becomes sceneName.</summary>
        public static void Reset(string sceneName = "")
        {
            foreach (GameObject go in roots.ToArray())
            {
                try { DestroyNow(go); } catch (Exception) { }
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            sceneOperations.Clear();
            pendingScene = null;
            prefabDepth = 0;
            Exceptions.Clear();
            QuitRequested = false;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            SceneManager.Reset(sceneName);
            Resetting?.Invoke();
        }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale for game time).</summary>
        public static void Step(float dt = DefaultDeltaTime)
        {
            // Unlike Unity's player loop, a frame here has no fixed-timestep pass. No FixedUpdate
            // is sent, no physics runs, and neither OnGUI nor any rendering message is sent.
            Time.Advance(dt);
            FrameStarted?.Invoke();
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            }
            FrameUpdated?.Invoke();
            RunCoroutines(false);
            RunInvokes();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            }
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            RunDestroys();
            RunSceneLoads();
        }

        public static void Steps(int frames, float dt = DefaultDeltaTime)
        {
            for (int i = 0; i < frames; i++) Step(dt);
        }

        /// <summary>Runs frames until the given real seconds have passed.</summary>
        public static void Advance(float seconds, float dt = DefaultDeltaTime)
        {
            int frames = Mathf.CeilToInt(seconds / dt - 1e-4f);
            Steps(Math.Max(frames, 1), dt);
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxSeconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f, float dt = DefaultDeltaTime)
        {
            for (float t = 0; t <= maxSeconds; t += dt)
            {
                if (condition()) return true;
                Step(dt);
            }
            return condition();
        }

        /// <summary>Sends OnApplicationPause to every active behaviour, as the player does when the app is paused.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused);
            }
        }

        /// <summary>Objects built inside this scope are prefabs: assets that no lifecycle runs on and no finder sees.</summary>
        public static IDisposable PrefabScope()
        {
            prefabDepth++;
            return new Scope();
        }

        /// <summary>A prefab (an asset GameObject) with the given components.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            using (PrefabScope()) return new GameObject(name, components);
        }

        sealed class Scope : IDisposable
        {
            bool disposed;
            public void Dispose() { if (!disposed) { disposed = true; prefabDepth--; } }
        }

        internal static bool BuildingPrefab { get { return prefabDepth > 0; } }

        // ---- hierarchy ----

        internal static void RegisterRoot(GameObject go)
        {
            if (!go.isPrefab) roots.Add(go);
        }

        internal static IEnumerable<GameObject> SceneRoots() { return roots.ToArray(); }

        internal static int RootIndex(GameObject go) { return roots.IndexOf(go); }

        internal static void SetRootIndex(GameObject go, int index)
        {
            if (!roots.Remove(go)) return;
            roots.Insert(Mathf.Clamp(index, 0, roots.Count), go);
        }

        /// <summary>The object and its descendants, parents first.</summary>
        internal static List<GameObject> Walk(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            AddTree(go, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transformComponent.children.ToArray()) AddTree(c.gameObjectRef, list);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in Walk(root))
                {
                    if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                    if (type.IsInstanceOfType(go)) yield return go;
                    foreach (Component c in go.components.ToArray())
                    {
                        if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                    }
                }
            }
        }

        internal static void Reparent(Transform t, Transform newParent)
        {
            GameObject go = t.gameObjectRef;
            List<KeyValuePair<GameObject, bool>> before = CollectActivity(go, true);
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            else roots.Remove(go);
            t.parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(t);
                if (newParent.gameObjectRef.isPrefab)
                {
                    foreach (GameObject g in Walk(go)) g.isPrefab = true;
                }
            }
            else
            {
                RegisterRoot(go);
            }
            ApplyActivityChange(before);
        }

        internal static RectTransform MakeRectTransform(GameObject go)
        {
            if (go.transformComponent is RectTransform existing) return existing;
            Transform old = go.transformComponent;
            RectTransform rt = new RectTransform();
            rt.gameObjectRef = go;
            rt.CopyLocal(old);
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform c in old.children)
            {
                c.parentTransform = rt;
                rt.children.Add(c);
            }
            go.components[go.components.IndexOf(old)] = rt;
            go.transformComponent = rt;
            old.destroyed = true;
            return rt;
        }

        // ---- lifecycle ----

        internal static List<KeyValuePair<GameObject, bool>> CollectActivity(GameObject go, bool includeSelf)
        {
            List<KeyValuePair<GameObject, bool>> list = new List<KeyValuePair<GameObject, bool>>();
            foreach (GameObject g in Walk(go)) list.Add(new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy));
            return list;
        }

        internal static void ApplyActivityChange(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (KeyValuePair<GameObject, bool> pair in before)
            {
                GameObject go = pair.Key;
                if (go.destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now && !pair.Value) Activate(go);
                else if (!now && pair.Value) Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Awaken(mb);
            }
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.enableCalled && !mb.destroyed && mb.gameObjectRef.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    StopCoroutines(mb, co => true);
                    if (mb.enableCalled)
                    {
                        mb.enableCalled = false;
                        Call(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.gameObjectRef.isPrefab) return;
            behaviours.Add(mb);
            if (c.gameObjectRef.activeInHierarchy) Awaken(mb);
        }

        /// <summary>Registers cloned behaviours, then runs Awake and OnEnable on the active ones, parents first.</summary>
        internal static void OnCloned(GameObject root)
        {
            if (root.isPrefab) return;
            List<GameObject> all = Walk(root);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb) behaviours.Add(mb);
                }
            }
            foreach (GameObject go in all)
            {
                if (!go.destroyed && go.activeInHierarchy) Activate(go);
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.destroyed || !mb.awoken || !mb.gameObjectRef.activeInHierarchy) return;
            if (mb.enabledFlag && !mb.enableCalled)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.enabledFlag && mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    any = true;
                    Call(mb, "Start");
                }
                if (!any) return;
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            double due = t <= 0 ? double.MinValue : Time.timeD + t;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, due));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> pair in destroyQueue.ToArray())
            {
                if (pair.Value > Time.timeD) continue;
                destroyQueue.Remove(pair);
                if (!pair.Key.destroyed) DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                List<GameObject> all = Walk(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c, false);
                }
                foreach (GameObject g in all) g.destroyed = true;
                Transform t = go.transformComponent;
                if (t.parentTransform != null) t.parentTransform.children.Remove(t);
                else roots.Remove(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, true);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c, bool remove)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    Call(mb, "OnDisable");
                }
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            if (remove) c.gameObjectRef.components.Remove(c);
        }

        // ---- scenes ----

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static void AddSceneOperation(AsyncOperation op) { sceneOperations.Add(op); }

        static void RunSceneLoads()
        {
            foreach (AsyncOperation op in sceneOperations.ToArray())
            {
                if (op.allowSceneActivation)
                {
                    sceneOperations.Remove(op);
                    LoadNow(op.sceneName);
                    op.Complete();
                }
                else
                {
                    // A held load reports 0.9 from its first frame, and an allowed one completes
                    // at the end of the frame in which it is seen. Progress thus jumps between 0,
                    // 0.9 and 1 rather than rising as it does in Unity.
                    op.progress = 0.9f;
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        /// <summary>
        /// Loading here only destroys the roots not marked dontDestroyOnLoad, switches the active
        /// scene and raises the load messages. Unlike Unity, no objects of the named scene are
        /// created.
        /// </summary>
        static void LoadNow(string name)
        {
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.dontDestroyOnLoad && !go.destroyed) DestroyNow(go);
            }
            foreach (KeyValuePair<Object, double> pair in destroyQueue.ToArray())
            {
                if (pair.Key.destroyed) destroyQueue.Remove(pair);
            }
            SceneManager.SetActive(name);
            SceneManager.RaiseSceneLoaded();
            int index = BuildScenes.IndexOf(name);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.isActiveAndEnabled) Call(mb, "OnLevelWasLoaded", index);
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + parameterCount;
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length == parameterCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methodCache[key] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string name) { Invoke(mb, FindMethod(mb.GetType(), name, 0), null); }

        static void Call(MonoBehaviour mb, string name, object arg) { Invoke(mb, FindMethod(mb.GetType(), name, 1), new[] { arg }); }

        /// <summary>Calls a message method; an IEnumerator result runs as a coroutine; exceptions are logged and kept.</summary>
        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            object result = null;
            try
            {
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
            // Here any message whose method returns IEnumerator runs as a coroutine, Update and
            // LateUpdate included. Unity allows this for Start but rejects it for Update and
            // LateUpdate with an error.
            if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, routine, null);
            return result;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static bool SendMessageTo(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            if (m != null)
            {
                Invoke(mb, m, new[] { value });
                return true;
            }
            m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return false;
            Invoke(mb, m, null);
            return true;
        }

        internal static IEnumerator CallCoroutineMethod(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value == null ? 0 : 1) ?? FindMethod(mb.GetType(), name, 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                return m.Invoke(mb, args) as IEnumerator;
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObjectRef.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner && !co.done && match(co))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        static void Resume(Coroutine co)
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
                    Report(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.Wait(y, inEndOfFrame);
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) continue;
                if (co.IsReady(endOfFrame)) Resume(co);
            }
        }

        // ---- Invoke ----

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (FindMethod(owner.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.timeD + Math.Max(0f, time), repeat = repeat });
        }

        static void RunInvokes()
        {
            List<InvokeEntry> due = invokes.FindAll(e => e.due <= Time.timeD);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (InvokeEntry e in due)
            {
                if (!invokes.Contains(e)) continue;
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                if (e.repeat > 0) e.due += e.repeat;
                else invokes.Remove(e);
                Call(e.owner, e.method);
            }
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(e => e.owner == owner && (method == null || e.method == method));
        }
    }
}
