// Stand-in for the Unity engine (UnityEngine): Host is the stand-in's own driver, doing the engine's part:
// it keeps the scene's objects in creation order, loads a scene, runs frames and sets a frame's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        // Length of one frame in unscaled seconds.
        public static float FrameTime = 1f / 60f;
        // Folder of the files that Resources.Load reads.
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
        // Where Debug writes; null means standard output.
        public static TextWriter LogWriter;

        public static bool IsLoading { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();      // scene objects, creation order
        internal static readonly List<Component> components = new List<Component>();     // scene components but Transforms
        internal static readonly List<GameObject> prefabs = new List<GameObject>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Object> loadedFiles = new Dictionary<string, Object>();
        internal static Camera mainCamera;

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public long seq;
        }
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> laterDestroys = new List<KeyValuePair<Object, double>>();
        static long invokeSeq;

        // Scene objects alive now, in creation order, and those of them without a parent.
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToArray(); } }
        public static IEnumerable<GameObject> Roots { get { return objects.Where(g => !g.destroyed && g.trans.parentT == null).ToArray(); } }

        // Destroys every object, forgets prefabs and resources, and resets time, input, camera, physics,
        // the recorded URLs and quit, and the screen size.
        public static void Clear()
        {
            foreach (GameObject go in objects) Kill(go);
            foreach (GameObject go in prefabs) foreach (GameObject g in Tree(go)) Kill(g);
            objects.Clear();
            components.Clear();
            prefabs.Clear();
            resources.Clear();
            loadedFiles.Clear();
            invokes.Clear();
            coroutines.Clear();
            laterDestroys.Clear();
            mainCamera = null;
            IsLoading = false;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            Application.OpenedURLs.Clear();
            Application.QuitCount = 0;
            Screen.width = 1080;
            Screen.height = 1920;
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        // Clear, then load: objects and components made until EndScene get no Awake yet.
        public static void BeginScene()
        {
            Clear();
            IsLoading = true;
        }

        // Wakes every behaviour of the active objects in creation order (Awake, then OnEnable).
        public static void EndScene()
        {
            IsLoading = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.go.activeInHierarchy) Wake(mb);
            }
        }

        // The tree becomes an asset: out of the scene, no messages, not found, no physics.
        public static GameObject MakePrefab(GameObject root)
        {
            if (root.trans.parentT != null) root.trans.SetParent(null, false);
            foreach (GameObject go in Tree(root)) go.isAsset = true;
            objects.RemoveAll(g => g.isAsset);
            components.RemoveAll(c => c.go.isAsset);
            invokes.RemoveAll(i => i.owner.go.isAsset);
            coroutines.RemoveAll(c => c.owner.go.isAsset);
            if (!prefabs.Contains(root)) prefabs.Add(root);
            return root;
        }

        // An asset for Resources.Load; a GameObject becomes a prefab.
        public static void RegisterResource(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null && !go.isAsset) MakePrefab(go);
            resources[path] = asset;
        }

        // The pointer (mouse button 0 / one touch) and the keys of the next frame only.
        public static void SetPointer(bool down, bool held, bool up, Vector3 position, bool overUI)
        {
            Input.down = down;
            Input.held = held;
            Input.up = up;
            Input.position = position;
            Input.overUI = overUI;
        }

        public static void SetKeyDown(KeyCode key) { Input.keys.Add(key); }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Snap<MonoBehaviour>())
            {
                if (!mb.destroyed && mb.wasAwoken && mb.enabled && mb.go.activeInHierarchy) Call(mb, mb.M.OnApplicationPause, paused);
            }
        }

        // One frame of FrameTime unscaled seconds.
        public static void Frame()
        {
            components.RemoveAll(c => c.destroyed);
            objects.RemoveAll(g => g.destroyed);
            Time.Advance(FrameTime);

            foreach (MonoBehaviour mb in Snap<MonoBehaviour>())
            {
                if (mb.destroyed || !mb.wasAwoken || mb.wasStarted || !mb.enabled || !mb.go.activeInHierarchy) continue;
                mb.wasStarted = true;
                Call(mb, mb.M.Start);
            }
            // FixedUpdate and one physics step run exactly once per frame with the frame's
            // Time.deltaTime; Unity instead runs them zero or more times a frame on its fixed
            // timestep.
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour mb in Snap<MonoBehaviour>()) if (Ready(mb)) Call(mb, mb.M.FixedUpdate);
                Physics2D.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour mb in Snap<MonoBehaviour>()) if (Ready(mb)) Call(mb, mb.M.Update);
            RunInvokes();
            RunCoroutines(false);
            foreach (Animator a in Snap<Animator>())
            {
                if (!a.destroyed && a.enabled && a.go.activeInHierarchy) a.Advance();
            }
            foreach (MonoBehaviour mb in Snap<MonoBehaviour>()) if (Ready(mb)) Call(mb, mb.M.LateUpdate);
            foreach (GridLayoutGroup g in Snap<GridLayoutGroup>())
            {
                if (!g.destroyed && g.enabled && g.go.activeInHierarchy) g.Layout();
            }
            RunCoroutines(true);
            Input.Reset();
        }

        // Frames until that much unscaled time has passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        static bool Ready(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.wasStarted && mb.enabled && mb.go.activeInHierarchy;
        }

        internal static List<T> Snap<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                T t = c as T;
                if (!ReferenceEquals(t, null)) list.Add(t);
            }
            return list;
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root.trans, list);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.go);
            foreach (Transform c in t.children) Collect(c, list);
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            // With DoNotWrapExceptions, a script's exception comes out of Call unwrapped and ends
            // Frame there, so later scripts of that frame don't run; Unity logs the exception and
            // goes on with the other scripts.
            IEnumerator routine = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
            if (routine != null) StartCoroutine(mb, routine);
        }

        // ---- lifetime ----

        internal static void Track(Component c)
        {
            if (!c.go.isAsset) components.Add(c);
        }

        internal static void Added(Component c)
        {
            if (c.go.isAsset) return;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !IsLoading && c.go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.wasAwoken)
            {
                mb.wasAwoken = true;
                Call(mb, mb.M.Awake);
            }
            SyncEnabled(mb);
        }

        internal static void SyncEnabled(MonoBehaviour mb)
        {
            bool on = mb.wasAwoken && !mb.destroyed && mb.enabled && !mb.go.isAsset && mb.go.activeInHierarchy;
            if (on == mb.isEnabledActive) return;
            mb.isEnabledActive = on;
            Call(mb, on ? mb.M.OnEnable : mb.M.OnDisable);
        }

        // After a change of active flag or parent: objects that became active get Awake/OnEnable and
        // their Animators back to the initial state; those that became inactive get OnDisable and lose
        // their coroutines.
        internal static void Refresh(GameObject root)
        {
            if (root.isAsset || root.destroyed) return;
            foreach (GameObject go in Tree(root))
            {
                if (go.destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now != go.wasActive)
                {
                    go.wasActive = now;
                    if (now)
                    {
                        foreach (Component c in go.components) if (c is Animator) ((Animator)c).ResetState();
                    }
                    else
                    {
                        foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner.go, go)) co.done = true;
                    }
                }
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    if (!IsLoading && go.activeInHierarchy) Wake(mb);
                    else SyncEnabled(mb);
                }
            }
        }

        /// <summary>
        /// Destruction takes effect at once: the objects count as destroyed and get OnDisable now,
        /// whereas Unity's Destroy waits until the end of the current frame. No OnDestroy message
        /// is sent here, though Unity sends one.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<GameObject> tree = Tree(go);
                if (go.trans.parentT != null) go.trans.parentT.children.Remove(go.trans);
                foreach (GameObject g in tree) Kill(g);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) if (c is MonoBehaviour) SyncEnabled((MonoBehaviour)c);
                }
            }
            else if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the Transform component of a GameObject is not allowed.");
                    return;
                }
                comp.go.components.Remove(comp);
                comp.destroyed = true;
                if (comp is MonoBehaviour) SyncEnabled((MonoBehaviour)comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (t <= 0) Destroy(obj);
            else laterDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            Invocation inv = new Invocation();
            inv.owner = owner;
            inv.method = method;
            inv.due = Time.timeD + Math.Max(0, time);
            inv.seq = ++invokeSeq;
            invokes.Add(inv);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        // Due invokes fire in time order, also on deactivated objects, not on destroyed ones.
        static void RunInvokes()
        {
            double now = Time.timeD + 1e-9;
            List<Invocation> due = invokes.Where(i => i.due <= now).OrderBy(i => i.due).ThenBy(i => i.seq).ToList();
            foreach (Invocation inv in due)
            {
                if (!invokes.Remove(inv) || inv.owner.destroyed) continue;
                MethodInfo m = Messages.FindMethod(inv.owner.GetType(), inv.method, false);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    continue;
                }
                Call(inv.owner, m);
            }
            foreach (KeyValuePair<Object, double> d in laterDestroys.Where(d => d.Value <= now).ToList())
            {
                laterDestroys.Remove(d);
                Destroy(d.Key);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            Coroutine co = new Coroutine();
            co.owner = owner;
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once.
        static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch
                {
                    // A throwing coroutine is marked done and its exception passes on to the
                    // caller, where Unity would log it and stop only that coroutine.
                    co.done = true;
                    throw;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.wait = y;
                co.yieldFrame = Time.frameCount;
                co.yieldTime = Time.timeD;
                return;
            }
        }

        static bool Due(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (Time.frameCount <= co.yieldFrame) return false;
            if (w is WaitForSeconds) return Time.timeD >= co.yieldTime + ((WaitForSeconds)w).seconds - 1e-6;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Due(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
