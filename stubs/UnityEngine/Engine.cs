// Stand-in for Unity's player loop: the part of the engine that the host program (example/) drives.
// It keeps the live objects, runs Awake/OnEnable/Start/FixedUpdate/Update and coroutines each frame,
// delivers messages, destroys objects and loads the scenes that the host registers.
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
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();
        internal static bool loading, inFixed;
        internal static double time, realTime, fixedAccum;
        internal static float frameDelta, unscaledDelta;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int pending = -1;
        static AsyncOperation pendingOp;
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        public static int frameCount;
        public static bool quit;
        public static string sceneName = "";
        public static Action<string> output = Console.WriteLine;
        public static float RealTime => (float)realTime;
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy);

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        internal static AsyncOperation Load(int index)
        {
            pending = index;
            return pendingOp = new AsyncOperation();
        }

        internal static AsyncOperation Load(string name) => Load(scenes.FindIndex(s => s.name == name));

        internal static void Log(string text, bool error) => output($"[{realTime:F2}] {(error ? "ERROR " : "")}{text}");

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (!methodCache.TryGetValue((type, name), out var list))
            {
                var found = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                methodCache[(type, name)] = list = found.ToArray();
            }
            return list;
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object value)
        {
            try
            {
                var r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) => Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, true);

        static readonly Dictionary<(Type, string), MethodInfo> plainCache = new Dictionary<(Type, string), MethodInfo>();

        // The method of that name that takes no parameters (the lifecycle calls, coroutines by name).
        internal static MethodInfo Parameterless(Type type, string name)
        {
            if (!plainCache.TryGetValue((type, name), out var m))
                plainCache[(type, name)] = m = Methods(type, name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = Parameterless(mb.GetType(), name);
            if (m != null) Invoke(mb, m, null);
        }

        internal static void Message(IEnumerable<GameObject> targets, string name, object value, bool require = true)
        {
            bool any = false;
            foreach (var go in targets.Where(g => g.activeInHierarchy).ToList())
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    var m = Methods(mb.GetType(), name).FirstOrDefault(x =>
                        x.GetParameters().Length == 0 || (x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                    if (m == null) continue;
                    any = true;
                    Invoke(mb, m, value);
                }
            if (!any && require) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (c.done) return;
            if (!more) { c.done = true; return; }
            c.frame = frameCount;
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.resumeAt = (float)(time + w.seconds);
            else if (c.wait is IEnumerator e) c.wait = c.owner.StartCoroutine(e);
        }

        static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => time >= c.resumeAt - 1e-6 && frameCount > c.frame,
            WaitForFixedUpdate _ => false,
            Coroutine child => child.done,
            AsyncOperation op => op.isDone,
            _ => frameCount > c.frame,
        };

        static List<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.isEnabled).ToList();

        static void Each(string method)
        {
            foreach (var mb in Behaviours())
                if (mb.isEnabled && mb.started) Call(mb, method);
        }

        // One frame of dt seconds of real time.
        public static void Step(float dt)
        {
            frameCount++;
            realTime += dt;
            unscaledDelta = dt;
            frameDelta = dt * Time.timeScale;
            time += frameDelta;
            foreach (var mb in Behaviours())
                if (mb.isEnabled && !mb.started) { mb.started = true; Call(mb, "Start"); }
            // The fixed step here is a constant 0.02 seconds, with no cap on how many steps one
            // long frame runs, while Unity takes the step from Time.fixedDeltaTime and limits
            // catch-up through Time.maximumDeltaTime. Example: Step(0.1f) at timeScale 1 runs five
            // FixedUpdate passes.
            for (fixedAccum += frameDelta; fixedAccum >= 0.02 - 1e-9; fixedAccum -= 0.02)
            {
                inFixed = true;
                Each("FixedUpdate");
                Physics.Step(0.02f);
                foreach (var c in coroutines.ToList())
                    if (!c.done && c.wait is WaitForFixedUpdate) Advance(c);
                inFixed = false;
            }
            Each("Update");
            foreach (var c in coroutines.ToList())
                if (!c.done && Ready(c)) Advance(c);
            coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            foreach (var go in destroyQueue.ToList()) Remove(go);
            destroyQueue.Clear();
            if (pending >= 0) LoadNow();
        }

        static void Remove(GameObject go)
        {
            // Removal deactivates the tree, so OnDisable runs, but no OnDestroy is ever called,
            // while Unity calls OnDestroy on each destroyed behaviour.
            go.SetActive(false);
            foreach (var g in go.Tree(false).ToList()) { g.destroyed = true; objects.Remove(g); }
            go.transform.SetParent(null, false);
        }

        static void LoadNow()
        {
            int index = pending;
            pending = -1;
            foreach (var go in objects.Where(o => o.transform.parent is null && !o.keep).ToList()) Remove(go);
            sceneName = scenes[index].name;
            loading = true;
            try { scenes[index].build(); }
            finally { loading = false; }
            foreach (var go in objects.Where(o => o.transform.parent is null).ToList()) go.ActivateTree();
            pendingOp.isDone = true;
        }
    }
}
