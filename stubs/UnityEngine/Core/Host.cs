// Stand-in for the Unity player loop (engine not available here): the host steps frames, sets keys, resets the world and reads the log; Time comes from this loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // Every live GameObject, in creation order (the order messages are sent in).
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool inFrame;

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> handlers = new Dictionary<(Type, string), MethodInfo[]>();
        private static double fixedAccumulator;
        private static string persistentDataPath;
        private static string resourcesPath;

        public static event Action Ticking;
        public static event Action Resetting;

        public static readonly List<string> Log = new List<string>();

        public static bool Echo { get; set; }

        public static List<string> Scenes { get; } = new List<string>();

        // Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        public static string PersistentDataPath
        {
            get { return persistentDataPath ?? Path.Combine(Path.GetTempPath(), "unity-standin-persistent"); }
            set { persistentDataPath = value; }
        }

        public static string ResourcesPath
        {
            get { return resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { resourcesPath = value; }
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.Queue(key, down);
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int steps = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < steps; i++)
            {
                Step(deltaTime);
            }
        }

        public static void Step(float deltaTime)
        {
            if (inFrame)
            {
                throw new InvalidOperationException("Host.Step called from inside a frame.");
            }
            inFrame = true;
            try
            {
                Time.BeginFrame(deltaTime);
                Input.BeginFrame();

                foreach (Component c in Collect())
                {
                    if (!c.started && c.awoken && c.awakeFrame < Time.frameCount && !c.destroyed
                        && c.IsEnabledForMessages && c.go.activeInHierarchy)
                    {
                        c.started = true;
                        if (Call(c, "Start") is System.Collections.IEnumerator routine && c is MonoBehaviour mb)
                        {
                            mb.StartCoroutine(routine);
                        }
                    }
                }

                fixedAccumulator += Time.deltaTime;
                while (Time.fixedDeltaTime > 0f && fixedAccumulator + 1e-6 >= Time.fixedDeltaTime)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    try
                    {
                        SendToRunning("FixedUpdate");
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                }

                SendToRunning("Update");
                SendToRunning("LateUpdate");
                Invokes.Run();
                Coroutines.RunFrame();

                Action ticking = Ticking;
                if (ticking != null)
                {
                    foreach (Action handler in ticking.GetInvocationList())
                    {
                        try
                        {
                            handler();
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }

                Coroutines.RunEndOfFrame();
                SceneManager.ProcessPending();
                ProcessDestroys();
            }
            finally
            {
                inFrame = false;
            }
        }

        public static void Reset()
        {
            inFrame = false;
            pendingDestroy.Clear();
            for (int round = 0; round < 10 && objects.Count > 0; round++)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.transform.parentT is null)
                    {
                        Object.DestroyNow(go);
                    }
                }
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            SceneManager.ResetState();
            Input.ResetState();
            Resources.ClearCache();
            Time.ResetState();
            fixedAccumulator = 0;
            QuitRequested = false;
            Log.Clear();

            Action resetting = Resetting;
            if (resetting != null)
            {
                resetting();
            }
        }

        internal static void ProcessDestroys()
        {
            for (int round = 0; round < 10 && pendingDestroy.Count > 0; round++)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    Object.DestroyNow(obj);
                }
            }
        }

        // Components of active objects, in object creation order, snapshotted for one pass.
        private static List<Component> Collect()
        {
            var list = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    list.AddRange(go.components);
                }
            }
            return list;
        }

        private static void SendToRunning(string message)
        {
            foreach (Component c in Collect())
            {
                if (c.started && !c.destroyed && c.IsEnabledForMessages && c.go.activeInHierarchy
                    && FindMethod(c.GetType(), message) != null)
                {
                    Call(c, message);
                }
            }
        }

        // The most-derived parameterless instance method of that name, public or not.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == 0)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        // Calls a message if the object declares it; an exception is logged, as the engine does.
        internal static object Call(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return null;
            }
            return Invoke(m, target, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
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

        // SendMessage: a one-parameter handler gets the argument; a parameterless one is called without it.
        internal static void SendMessage(object target, string name, object arg)
        {
            MethodInfo[] pair;
            Type type = target.GetType();
            if (!handlers.TryGetValue((type, name), out pair))
            {
                pair = new MethodInfo[2];
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int count = m.Name == name && !m.IsGenericMethodDefinition ? m.GetParameters().Length : -1;
                        if ((count == 0 || count == 1) && pair[count] == null)
                        {
                            pair[count] = m;
                        }
                    }
                }
                handlers[(type, name)] = pair;
            }
            MethodInfo one = pair[1];
            if (one != null)
            {
                Type p = one.GetParameters()[0].ParameterType;
                bool fits = arg == null ? !p.IsValueType : p.IsInstanceOfType(arg);
                if (fits || pair[0] == null)
                {
                    Invoke(one, target, new object[] { arg == null && p.IsValueType ? Activator.CreateInstance(p) : arg });
                    return;
                }
            }
            if (pair[0] != null)
            {
                Invoke(pair[0], target, null);
            }
        }

        internal static void Write(string line)
        {
            Log.Add(line);
            if (Echo)
            {
                Console.WriteLine(line);
            }
        }
    }

    public static class Time
    {
        internal static double now;
        internal static double unscaledNow;
        internal static bool inFixedStep;
        private static float delta;
        private static float unscaledDelta;
        private static float scale = 1f;

        /// <summary>
        /// Inside FixedUpdate this still returns the frame's time, while Unity returns the fixed
        /// step's time there.
        /// </summary>
        public static float time { get { return (float)now; } }

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : delta; } }

        public static float unscaledTime { get { return (float)unscaledNow; } }

        public static float unscaledDeltaTime { get { return unscaledDelta; } }

        /// <summary>
        /// This is the simulated unscaled time summed from the deltaTime values passed to Step, not
        /// wall-clock time since startup as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        /// <summary>
        /// The step dt is used as given, with no cap, while Unity clamps its frame delta to
        /// Time.maximumDeltaTime; for example, Step(1f) here gives a deltaTime of 1 and 50
        /// FixedUpdate calls at the default 0.02 fixed step.
        /// </summary>
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDelta = dt;
            unscaledNow += dt;
            delta = dt * scale;
            now += delta;
        }

        internal static void ResetState()
        {
            now = 0;
            unscaledNow = 0;
            delta = 0f;
            unscaledDelta = 0f;
            scale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            inFixedStep = false;
        }
    }
}
