// Stand-in for the Unity engine (UnityEngine): the player loop, lifecycle calls, coroutines and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // The host's side, not Unity's: drives frames and sets up the scene for the scripts.
    public static class Engine
    {
        public static float frameTime = 0.05f;
        // Exceptions thrown by script callbacks; like Unity, they are logged and the loop goes on.
        public static readonly List<Exception> errors = new List<Exception>();

        internal enum Wait { NextFrame, Seconds, EndOfFrame, Nested }

        private class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        private const double Epsilon = 1e-6;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static double now;
        private static int frame;
        private static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Coroutine> endOfFrame = new List<Coroutine>();
        private static readonly List<Pending> invokes = new List<Pending>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Roots => roots.Select(t => t.go).Where(g => !g.isPrefab && !g.destroyed).ToList();

        public static void MakePrefab(GameObject prefab)
        {
            prefab.isPrefab = true;
            SyncTree(prefab);
        }

        public static void Run(float seconds)
        {
            double end = now + seconds;
            while (now + Epsilon < end)
            {
                Step();
            }
        }

        public static void Step()
        {
            frame++;
            now += frameTime;
            while (pendingStart.Count > 0)
            {
                List<MonoBehaviour> starting = pendingStart;
                pendingStart = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in starting)
                {
                    mb.startQueued = false;
                    if (!mb.destroyed && !mb.started && mb.onEnabled)
                    {
                        RunStart(mb);
                    }
                }
            }
            int count = updaters.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = updaters[i];
                if (mb.onEnabled && !mb.destroyed)
                {
                    try
                    {
                        mb.updateCall();
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            }
            updaters.RemoveAll(mb => mb.destroyed);
            RunInvokes();
            count = coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = coroutines[i];
                bool ready = c.wait == Wait.NextFrame || (c.wait == Wait.Seconds && now + Epsilon >= c.resumeAt);
                if (!c.done && ready && c.yieldFrame < frame)
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            List<Coroutine> ending = endOfFrame;
            endOfFrame = new List<Coroutine>();
            foreach (Coroutine c in ending)
            {
                if (!c.done && c.wait == Wait.EndOfFrame)
                {
                    Advance(c);
                }
            }
        }

        private static void RunStart(MonoBehaviour mb)
        {
            mb.started = true;
            // Only Update is looked up and called each frame. This stub never calls FixedUpdate or
            // LateUpdate, which Unity calls on their own schedules.
            MethodInfo update = FindMethod(mb.GetType(), "Update");
            if (update != null && update.GetParameters().Length == 0)
            {
                mb.updateCall = update.ReturnType == typeof(void)
                    ? (Action)Delegate.CreateDelegate(typeof(Action), mb, update)
                    : () => update.Invoke(mb, null);
                updaters.Add(mb);
            }
            if (Call(mb, "Start") is IEnumerator routine)
            {
                StartCoroutine(mb, routine, null);
            }
        }

        private static void RunInvokes()
        {
            List<Pending> due = invokes.Where(p => p.owner.destroyed || now + Epsilon >= p.due).OrderBy(p => p.due).ToList();
            foreach (Pending p in due)
            {
                invokes.Remove(p);
                if (!p.owner.destroyed)
                {
                    Call(p.owner, p.method);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => invokes.Add(new Pending { owner = owner, method = method, due = now + delay });

        // Sends the message to every MonoBehaviour of every active scene object.
        public static void Broadcast(string message, object arg = null)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    go.SendMessage(message, arg);
                }
            }
        }

        // Forgets every object, pending work and timer; for tests.
        public static void Reset()
        {
            roots.ToList().ForEach(t => MarkDestroyed(Subtree(t.go)));
            coroutines.Concat(endOfFrame).ToList().ForEach(c => c.done = true);
            roots.Clear();
            pendingStart.Clear();
            updaters.Clear();
            coroutines.Clear();
            endOfFrame.Clear();
            invokes.Clear();
            errors.Clear();
            Camera.all.Clear();
            now = 0;
            frame = 0;
            Input.mousePosition = Vector3.zero;
            EventSystem.current = null;
            PlayerPrefs.Reload();
        }

        private static void MarkDestroyed(List<GameObject> tree)
        {
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            AddSubtree(root.tr, list);
            return list;
        }

        private static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.go);
            foreach (Transform child in t.children)
            {
                AddSubtree(child, list);
            }
        }

        internal static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (Transform t in roots)
            {
                if (!t.go.isPrefab)
                {
                    AddSubtree(t, list);
                }
            }
            return list;
        }

        // Brings every MonoBehaviour of the subtree in line with its object's state, depth first.
        internal static void SyncTree(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                go.components.OfType<MonoBehaviour>().ToList().ForEach(SyncMono);
            }
        }

        // Awake once when first live; OnEnable/OnDisable when live-and-enabled changes.
        internal static void SyncMono(MonoBehaviour mb)
        {
            if (mb.destroyed)
            {
                return;
            }
            bool live = mb.go.Live;
            if (live && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                live = !mb.destroyed && mb.go.Live;
            }
            bool want = live && mb.enabled;
            if (want && !mb.onEnabled)
            {
                mb.onEnabled = true;
                if (!mb.started && !mb.startQueued)
                {
                    mb.startQueued = true;
                    pendingStart.Add(mb);
                }
                Call(mb, "OnEnable");
            }
            else if (!want && mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, "OnDisable");
            }
            if (!live)
            {
                mb.StopAllCoroutines();
            }
        }

        /// <summary>
        /// Destruction happens at once here, so the object compares equal to null as soon as
        /// Destroy returns. Unity delays the actual destruction until after the current Update
        /// loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                tree.ForEach(g => g.dying = true);
                SyncTree(go);
                foreach (MonoBehaviour mb in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.awoken).ToList())
                {
                    Call(mb, "OnDestroy");
                }
                go.tr.Link(null);
                roots.Remove(go.tr);
                MarkDestroyed(tree);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        Call(mb, "OnDisable");
                    }
                    mb.StopAllCoroutines();
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        // Calls a message method by name if the type has one; passes arg when it takes one.
        internal static object Call(MonoBehaviour mb, string method, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), method);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        private static void Report(Exception e)
        {
            errors.Add(e);
            Debug.LogException(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner.destroyed || !owner.go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            owner.routines.Add(c);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            c.done = true;
            c.owner.routines.Remove(c);
        }

        // Runs the routine up to its next yield and records what it waits for.
        private static void Advance(Coroutine c)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    more = false;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    Stop(c);
                    Coroutine waiter = c.waiter;
                    c.waiter = null;
                    if (waiter != null && !waiter.done)
                    {
                        Advance(waiter);
                    }
                    return;
                }
                object y = c.routine.Current;
                c.yieldFrame = frame;
                if (y is IEnumerator inner)
                {
                    y = StartCoroutine(c.owner, inner, null);
                }
                if (y is Coroutine nested)
                {
                    if (nested.done)
                    {
                        continue;
                    }
                    c.wait = Wait.Nested;
                    nested.waiter = c;
                }
                else if (y is WaitForSeconds w)
                {
                    c.wait = Wait.Seconds;
                    c.resumeAt = now + w.seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c.wait = Wait.EndOfFrame;
                    endOfFrame.Add(c);
                }
                else
                {
                    c.wait = Wait.NextFrame;
                }
                return;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly frameTime here, unlike Unity, where deltaTime is the measured,
        /// time-scaled length of the last frame. With the default 0.05, Run(1) steps twenty frames.
        /// </summary>
        public static float deltaTime => Engine.frameTime;
        public static float time => (float)Engine.now;
    }
}
