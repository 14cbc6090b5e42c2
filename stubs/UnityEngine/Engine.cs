// Stand-in for the Unity engine, not the engine itself: the frame loop, scenes,
// resources, coroutines and triggers, as Unity runs them for the game's scripts.
// Engine is the stand-in's own entry point for the game's start and its tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        // Runs up to the first yield at once.
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds in this stub, whereas Unity measures each frame's real length.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool down, up;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is ever reported here, whereas Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>
        /// Gives only what RegisterResource stored under exactly that name, whereas Unity loads
        /// assets from the project's Resources folders.
        /// </summary>
        public static Object Load(string path) => registered.TryGetValue(path, out var found) ? found : null;
    }

    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;
        internal static int? requested;

        public static int Scene { get; private set; }

        // The scene's active objects, in the order they were made.
        public static IEnumerable<GameObject> Objects => all.Where(o => o.activeInHierarchy);

        // As Unity's build settings: what builds scene i when LoadScene(i) is asked for.
        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        // A prefab or asset for Resources.Load; a prefab is taken out of the scene.
        public static void RegisterResource(string name, Object resource)
        {
            if (resource is GameObject prefab)
                all.RemoveAll(prefab.Tree().Contains);
            Resources.registered[name] = resource;
        }

        // The mouse at a screen position, pressed or released in the next frame.
        public static void Mouse(Vector3 position, bool pressed)
        {
            Input.mousePosition = position;
            if (pressed) Input.down = true; else Input.up = true;
        }

        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            if (requested is int index)
            {
                Clear();
                requested = null;
                Scene = index;
                scenes[index]();
            }
            Awake(all);
            foreach (var script in Scripts().Where(s => !s.started).ToList())
            {
                script.started = true;
                Send(script, "Start");
            }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it as many times as
            // fixed steps fit into the frame, zero or more.
            Send(Scripts().Where(s => s.started).ToList(), "FixedUpdate");
            Triggers();
            Send(Scripts().Where(s => s.started).ToList(), "Update");
            foreach (var routine in routines.Where(r => r.frame < frame && Time.time >= r.until).ToList())
                if (routines.Contains(routine)) Resume(routine);
            foreach (var gone in doomed.SelectMany(o => o.Tree()).ToList())
            {
                all.Remove(gone);
                routines.RemoveAll(r => r.owner.gameObject == gone);
            }
            doomed.Clear();
            if (requested != null) Clear();
            Input.down = Input.up = false;
        }

        internal static void Add(GameObject obj) => all.Add(obj);

        internal static void Destroy(GameObject obj) => doomed.Add(obj);

        internal static void Awake(IEnumerable<GameObject> objects)
        {
            foreach (var script in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                Send(script, "Awake");
            }
        }

        internal static void Resume(Routine routine)
        {
            bool more;
            try { more = routine.body.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            routines.Remove(routine);
            if (!more) return;
            routine.frame = frame;
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routines.Add(routine);
        }

        static void Clear()
        {
            all.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
        }

        static IEnumerable<MonoBehaviour> Scripts() => Objects.SelectMany(o => o.components).OfType<MonoBehaviour>();

        // OnTriggerEnter goes to the scripts of both objects when two boxes start to overlap.
        static void Triggers()
        {
            var colliders = Objects.SelectMany(o => o.components).OfType<BoxCollider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (!a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Any two overlapping boxes fire OnTriggerEnter here, with no Rigidbody or
                    // isTrigger needed as Unity requires them, and no OnTriggerStay or
                    // OnTriggerExit follows.
                    Send(a.gameObject.components.OfType<MonoBehaviour>().ToList(), "OnTriggerEnter", b);
                    Send(b.gameObject.components.OfType<MonoBehaviour>().ToList(), "OnTriggerEnter", a);
                }
            touching = now;
        }

        static void Send(List<MonoBehaviour> scripts, string message, params object[] args)
        {
            foreach (var script in scripts) Send(script, message, args);
        }

        // Calls a script's message by name, private or not; an exception is printed and the loop goes on.
        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(script, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e) => Console.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.requested = sceneBuildIndex;
    }
}
