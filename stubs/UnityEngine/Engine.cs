/*
 * Stand-in for the Unity player loop (not a Unity API): the live scene's root objects, the
 * life-cycle calls, the frame loop at 30 frames a second of simulated time, coroutines, deferred
 * destroys, scene loading, and the line printer that the host reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>Where every line the player would see or hear goes; the host sets it.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>Frame work that plug-in stand-ins add (timers, tweens, gestures).</summary>
        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        private static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        private static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroys = new List<Object>();
        private static string pendingScene;

        public static float Time { get; private set; }

        public static void Print(string line) { Output?.Invoke(line); }

        /// <summary>Empties the world: a fresh start for a run or a test.</summary>
        public static void Reset()
        {
            DestroyTrees(roots.ToList());
            roots.Clear();
            kept.Clear();
            pendingStarts.Clear();
            started.Clear();
            coroutines.Clear();
            destroys.Clear();
            pendingScene = null;
            Time = 0;
            Animator.Clear();
            PlayerPrefs.Clear();
            Input.Clear();
            Social.Clear();
            ResetStatics?.Invoke();
        }

        /// <summary>Stand-ins whose state lives in statics clear it here.</summary>
        public static event Action ResetStatics;

        public static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToList(); }

        public static IEnumerable<GameObject> AllLiveObjects()
        {
            foreach (GameObject root in Roots())
                foreach (GameObject go in Subtree(root)) yield return go;
        }

        public static IEnumerable<GameObject> Subtree(GameObject go)
        {
            if (go.destroyed) yield break;
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                foreach (GameObject g in Subtree(c.gameObject)) yield return g;
        }

        internal static void RegisterRoot(GameObject go) { if (!go.isTemplate && !roots.Contains(go)) roots.Add(go); }
        internal static void UnregisterRoot(GameObject go) { roots.Remove(go); }
        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) kept.Add(go.transform.root.gameObject);
        }

        // ---- life cycle ----

        /// <summary>Awake and OnEnable for every object under go that has just become active.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToList())
            {
                if (!g.activeInHierarchy) continue;
                bool first = !g.awoken;
                g.awoken = true;
                foreach (Component c in g.components.ToList())
                {
                    if (c is Animator an && an.enabled) an.Restart();
                    if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                    if (first) Invoke(mb, "Awake");
                    if (!g.activeInHierarchy) break;
                    if (mb.enabled && !c.destroyed)
                    {
                        Invoke(mb, "OnEnable");
                        QueueStart(mb);
                    }
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToList())
            {
                if (!g.awoken) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (c is MonoBehaviour mb && mb.enabled && !c.destroyed) Invoke(mb, "OnDisable");
                    if (c is MonoBehaviour m2) StopCoroutines(m2);
                }
            }
        }

        internal static void QueueStart(Behaviour b)
        {
            if (!started.Contains(b) && !pendingStarts.Contains(b)) pendingStarts.Add(b);
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        private static MethodInfo Method(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                m = t.GetMethods(flags | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            }
            methodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a life-cycle method (Awake, Start, Update, ...) if the script has one.</summary>
        internal static void Invoke(Component c, string name)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m != null) Call(c, m, new object[0]);
        }

        /// <summary>Calls a script method; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner)) co.done = true;
        }

        private static void Advance(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); co.done = true; return; }
            if (!more) { co.done = true; return; }
            // null waits a frame; WaitForSeconds waits that long.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time + w.seconds - 1e-4f : Time;
        }

        // ---- destroy ----

        internal static void DestroyLater(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            destroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                DestroyTrees(new List<GameObject> { go });
            }
            else if (obj is Component c)
            {
                // Unity refuses to destroy a Transform and logs an error; here the whole
                // GameObject is destroyed instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy)
                {
                    if (mb.enabled) Invoke(mb, "OnDisable");
                    Invoke(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Tears down whole trees together, as a scene unload does: every OnDisable, then every
        /// OnDestroy while the other objects can still be found, then all are gone.
        /// </summary>
        private static void DestroyTrees(List<GameObject> trees)
        {
            List<GameObject> all = trees.Where(t => !t.destroyed).SelectMany(t => Subtree(t).Reverse()).ToList();
            foreach (GameObject g in all.Where(x => x.activeInHierarchy && x.awoken).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    if (c is MonoBehaviour mb)
                    {
                        if (mb.enabled && !c.destroyed) Invoke(mb, "OnDisable");
                        StopCoroutines(mb);
                    }
                }
            }
            foreach (GameObject g in all.Where(x => x.awoken).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    if (c is MonoBehaviour mb && !c.destroyed) Invoke(mb, "OnDestroy");
                }
            }
            foreach (GameObject t in trees)
            {
                foreach (GameObject g in Subtree(t).ToList())
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
                if (t.transform.parentT != null) t.transform.parentT.children.Remove(t.transform);
                roots.Remove(t);
                kept.Remove(t);
            }
        }

        // ---- scenes ----

        /// <summary>Builds a scene layout: every root not kept by DontDestroyOnLoad goes first.</summary>
        public static void LoadSceneNow(string sceneName)
        {
            DestroyTrees(Roots().Where(r => !kept.Contains(r)).ToList());
            Layout.BuildScene(sceneName);
        }

        internal static void RequestScene(string sceneName) { pendingScene = sceneName; }

        // ---- frames ----

        public static void Step()
        {
            Time += FrameTime;

            RunStarts();
            Input.BeginFrame();
            Guard(() => BeforeUpdate?.Invoke());
            // Unity runs FixedUpdate zero or more times a frame on its own fixed step; here it
            // runs exactly once per frame, before Update.
            CallAll("FixedUpdate");
            // No LateUpdate is called here, although Unity calls it after Update each frame.
            CallAll("Update");
            RunCoroutines();
            Guard(() => AfterUpdate?.Invoke());
            Animator.Tick();
            // Unity raises trigger messages in the physics step right after FixedUpdate; here they
            // come after Update, coroutines and animation events.
            Physics.CheckTriggers();
            RunDestroys();
            Input.EndFrame();
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadSceneNow(s);
            }
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Step();
        }

        private static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                List<Behaviour> batch = pendingStarts.ToList();
                pendingStarts.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b.destroyed || started.Contains(b) || !b.isActiveAndEnabled) continue;
                    started.Add(b);
                    Invoke(b, "Start");
                }
            }
        }

        private static void CallAll(string method)
        {
            foreach (GameObject go in AllLiveObjects().ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                {
                    if (c is MonoBehaviour mb && !c.destroyed && mb.enabled && started.Contains(mb) && go.activeInHierarchy)
                    {
                        Invoke(mb, method);
                    }
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.done && co.resumeAt < Time) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void RunDestroys()
        {
            List<Object> due = destroys.ToList();
            destroys.Clear();
            foreach (Object d in due) DestroyNow(d);
        }
    }
}
