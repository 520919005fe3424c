// Stand-in for the Unity engine's player loop, not Unity's own code: the scene list, frames, coroutines, keys
// and the lines the host prints. The host in host/ and the tests drive it; the scripts never call it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

namespace UnityStandIn
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public int frame;
            public double wakeAt;
            public AsyncOperation waitFor;
            public bool done;
        }

        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly Dictionary<string, System.Action> Scenes = new Dictionary<string, System.Action>();
        public static readonly List<string> Lines = new List<string>();
        public static string SceneName { get; private set; }
        public static bool QuitRequested;

        internal static readonly List<Routine> routines = new List<Routine>();
        internal static List<MonoBehaviour> awaking;
        internal static string pendingScene;
        internal static AsyncOperation pendingLoad;
        static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
        static double now;
        static int frame;

        /// <summary>Starts from a clean engine: no objects, prefs, coroutines, keys, lines or ad.</summary>
        public static void Reset()
        {
            foreach (var o in Objects.Where(o => o.transform.parent == null).ToArray())
                Object.Destroy(o);
            routines.Clear();
            Lines.Clear();
            PlayerPrefs.ints.Clear();
            Advertisement.nextAd = null;
            pendingScene = null;
            SceneName = null;
            QuitRequested = false;
            nextDown.Clear();
            nextUp.Clear();
        }

        public static void KeyDown(KeyCode key) => nextDown.Add(key);
        public static void KeyUp(KeyCode key) => nextUp.Add(key);

        /// <summary>One frame: a pending scene load, Start where due, Update, then the coroutines that are due.</summary>
        public static void Frame()
        {
            frame++;
            now += Time.deltaTime;
            Input.down = nextDown;
            Input.up = nextUp;
            nextDown = new HashSet<KeyCode>();
            nextUp = new HashSet<KeyCode>();
            if (pendingScene != null)
                LoadScene();

            var behaviours = Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    // A frame in this stub sends only Start and Update, and a load sends only
                    // Awake. Unity also sends OnEnable after Awake, and FixedUpdate and LateUpdate
                    // each frame, none of which the scripts receive here.
                    b.Send("Start");
                }
            }
            foreach (var b in behaviours)
            {
                if (Runs(b))
                    b.Send("Update");
            }

            foreach (var r in routines.ToArray())
            {
                if (!r.done && r.owner && r.frame < frame && (r.waitFor?.isDone ?? now >= r.wakeAt))
                    Step(r);
            }
            routines.RemoveAll(r => r.done || !r.owner);
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void LoadScene()
        {
            var name = pendingScene;
            pendingScene = null;
            foreach (var o in Objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
                Object.Destroy(o);
            SceneName = name;
            awaking = new List<MonoBehaviour>();
            Scenes[name]();
            var built = awaking;
            awaking = null;
            foreach (var b in built)
            {
                if (b)
                    b.Send("Awake");
            }
            pendingLoad.isDone = true;
        }

        internal static void StartRoutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            var routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine r)
        {
            try
            {
                r.done = !r.body.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                r.done = true;
            }
            r.frame = frame;
            r.waitFor = r.body.Current as AsyncOperation;
            r.wakeAt = now + ((r.body.Current as WaitForSeconds)?.seconds ?? 0) - 1e-6;
        }
    }
}
