// Stand-in for the Unity engine: the frame loop, time, input, scenes and the application, driven by a hosting program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>What the hosting program drives: the scene builders by build index, the frames, and the events that the screen shows.</summary>
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s of game time in this stub, while in Unity the frame
        /// time varies with the machine; the fixed step matches Unity's default of 0.02 s.
        /// </summary>
        public const float FrameTime = 1 / 60f, FixedStep = 0.02f;

        /// <summary>Builders of the scenes, by build index.</summary>
        public static readonly List<Action> Scenes = new List<Action>();

        /// <summary>Receives each event the screen shows: scene, on, off, sound, log, open, quit.</summary>
        public static Action<string> Screen = _ => { };

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int sceneIndex, loadRequest = -1;
        static bool loading;
        static double fixedTime;

        public static int Frames { get; private set; }
        public static bool HasQuit { get; internal set; }
        public static double RealTime => Frames * (double)FrameTime;
        public static IReadOnlyList<GameObject> Objects => objects;

        public static IEnumerable<T> Components<T>() => objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<T>();

        /// <summary>Starts the game afresh at a build index.</summary>
        public static void Boot(int index)
        {
            Time.now = fixedTime = 0;
            Time.timeScale = 1;
            HasQuit = false;
            loadRequest = -1;
            Input.Reset();
            Load(index);
        }

        static void Load(int index)
        {
            foreach (var o in objects.ToArray()) Remove(o);
            routines.Clear();
            Physics.touching.Clear();
            sceneIndex = index;
            loading = true;
            Scenes[index]();
            loading = false;
            Show("scene " + index);
            foreach (var o in objects.ToArray())
                if (o.transform.parent == null && o.activeSelf) Awaken(o.transform);
        }

        internal static void Show(string what)
        {
            if (!loading) Screen(what);
        }

        /// <summary>Sources that play on awake start when their object becomes active.</summary>
        internal static void Awaken(Transform t)
        {
            if (!t.gameObject.activeSelf) return;
            foreach (var source in t.gameObject.components.OfType<AudioSource>().ToArray())
                if (source.playOnAwake) source.Play();
            for (int i = 0; i < t.childCount; i++) Awaken(t.GetChild(i));
        }

        /// <summary>One frame of 1/60 s: Start, fixed steps with physics, Update, coroutines, LateUpdate, then the end of the frame.</summary>
        public static void Frame()
        {
            Frames++;
            float delta = FrameTime * Time.timeScale;
            Time.now += delta;
            Time.deltaTime = delta;
            foreach (var script in Components<MonoBehaviour>())
                if (!script.started && script.enabled && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            Time.deltaTime = FixedStep;
            // Time.time keeps the frame's time inside FixedUpdate in this stub, unlike Unity,
            // which returns the fixed step's time there.
            for (fixedTime += delta; fixedTime >= FixedStep - 1e-9; fixedTime -= FixedStep)
            {
                Each("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = delta;
            Each("Update");
            foreach (var r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (Frames >= r.frame && Time.now + 1e-6 >= r.until && !Advance(r)) routines.Remove(r);
            }
            Each("LateUpdate");
            foreach (var o in destroyQueue.ToArray()) Remove(o);
            destroyQueue.Clear();
            Input.EndFrame();
            if (loadRequest >= 0)
            {
                int index = loadRequest;
                loadRequest = -1;
                Load(index);
            }
        }

        static void Each(string message)
        {
            foreach (var script in Components<MonoBehaviour>())
                if (script.started && script.enabled && script.gameObject.activeInHierarchy)
                    Call(script, message);
        }

        /// <summary>Physics messages reach disabled scripts too.</summary>
        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (var script in target.components.OfType<MonoBehaviour>().ToArray()) Call(script, message, argument);
        }

        internal static object Call(MonoBehaviour script, string message, params object[] arguments)
        {
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return method?.Invoke(script, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static void Remove(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)o;
            foreach (var component in go.components) component.destroyed = true;
            while (go.transform.childCount > 0) Remove(go.transform.GetChild(0).gameObject);
            go.transform.parent = null;
            objects.Remove(go);
        }

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
        }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) routines.Add(routine);
        }

        static bool Advance(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.frame = Frames + 1;
            // Only WaitForSeconds is waited for; any other yielded value, a nested coroutine
            // included, resumes on the next frame, unlike Unity, which waits for a nested
            // coroutine to finish and resumes WaitForEndOfFrame at the end of the same frame.
            r.until = r.body.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
            return true;
        }
    }

    public static class Time
    {
        internal static double now;

        /// <summary>Scaled game time.</summary>
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// Only eight keys exist in this stub; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { E, F, N, Y, Escape, LeftShift, Mouse0, Mouse1 }

    /// <summary>The host presses, holds and releases keys and sets axes; a press lasts one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static void Press(KeyCode key) => down.Add(key);

        public static void Hold(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        internal static void EndFrame() => down.Clear();

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            axes.Clear();
        }
    }

    public static class Application
    {
        /// <summary>Settable by the host; by default a folder in the user's configuration.</summary>
        public static string persistentDataPath { get; set; } = Directory.CreateDirectory(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Assembly-CSharp")).FullName;

        /// <summary>Sends OnApplicationQuit to every started script; the host's loop then stops.</summary>
        public static void Quit()
        {
            if (Host.HasQuit) return;
            Host.HasQuit = true;
            foreach (var script in Host.Components<MonoBehaviour>().Where(s => s.started)) Host.Call(script, "OnApplicationQuit");
            Host.Show("quit");
        }

        public static void OpenURL(string url) => Host.Show("open " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Show("log " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>A requested load happens at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.loadRequest = sceneBuildIndex;
        /// <summary>
        /// Returns nothing in this stub and loads like LoadScene at the end of the frame, whereas
        /// Unity returns an AsyncOperation and loads in the background.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.sceneIndex };
    }
}
