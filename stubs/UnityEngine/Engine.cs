// Stand-in for the Unity engine's host, not Unity's code: it holds the loaded scene and runs its
// frames, each one step of Time.fixedDeltaTime, sending the messages in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const double Margin = 1e-4;
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(CircleCollider2D a, CircleCollider2D b)> touching = new List<(CircleCollider2D, CircleCollider2D)>();
        static readonly List<(GameObject gameObject, double due)> destroys = new List<(GameObject, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static double now;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double due;
        }

        /// <summary>The objects in the scene, children included.</summary>
        public static IReadOnlyList<GameObject> Scene => scene;

        /// <summary>Empties the scene and sets Time.time back to 0; statics and PlayerPrefs stay.</summary>
        public static void LoadEmptyScene()
        {
            foreach (var gameObject in scene)
                gameObject.inScene = false;
            scene.Clear();
            touching.Clear();
            destroys.Clear();
            routines.Clear();
            now = 0;
        }

        /// <summary>A prefab: a GameObject kept out of the scene, with no messages, until Instantiate copies it in.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            Remove(prefab);
            return prefab;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--)
                Step();
        }

        /// <summary>
        /// Each frame here is one fixed step, with one FixedUpdate and one Update for each started
        /// script. Unity can run zero or several FixedUpdate calls per Update.
        /// </summary>
        public static void Step()
        {
            foreach (var script in Scripts())
                if (!script.started && Live(script))
                {
                    script.started = true;
                    Send(script, "Start");
                }
            foreach (var script in Scripts())
                if (script.started)
                    Send(script, "FixedUpdate");
            Triggers();
            foreach (var script in Scripts())
                if (script.started)
                    Send(script, "Update");
            // A coroutine here ends only when its owner leaves the scene; Unity also stops it when
            // the object is deactivated.
            foreach (var routine in routines.ToList())
                if (!routine.owner.gameObject.inScene)
                    routines.Remove(routine);
                else if (now + Margin >= routine.due)
                    Resume(routine);
            foreach (var destroy in destroys.ToList())
                if (now + Margin >= destroy.due)
                {
                    destroys.Remove(destroy);
                    Remove(destroy.gameObject);
                }
            now += Time.fixedDeltaTime;
        }

        static void Triggers()
        {
            foreach (var pair in touching.ToList())
                if (!Overlap(pair.a, pair.b))
                {
                    touching.Remove(pair);
                    Send(pair.a.gameObject, "OnTriggerExit2D", pair.b);
                    Send(pair.b.gameObject, "OnTriggerExit2D", pair.a);
                }
            var colliders = scene.SelectMany(gameObject => gameObject.components.OfType<CircleCollider2D>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // Every overlapping pair of enabled circle colliders gets the trigger messages
                    // here. Unity sends them only when one collider is a trigger and a Rigidbody2D
                    // is involved.
                    if (a.gameObject != b.gameObject && Overlap(a, b) && !touching.Contains((a, b)))
                    {
                        touching.Add((a, b));
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
        }

        static bool Overlap(CircleCollider2D a, CircleCollider2D b) =>
            a.enabled && b.enabled && Live(a.gameObject) && Live(b.gameObject)
            && Vector2.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius;

        static List<MonoBehaviour> Scripts() => scene.SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(GameObject gameObject) => gameObject.inScene && gameObject.activeInHierarchy;

        static bool Live(MonoBehaviour script) => script.enabled && Live(script.gameObject);

        internal static IEnumerable<GameObject> Live() => scene.Where(Live);

        static void Send(GameObject gameObject, string message, object argument)
        {
            foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(script, message, argument);
        }

        static void Send(MonoBehaviour script, string message, object argument = null)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Messages here reach only enabled scripts on active objects in the scene, whereas
            // Unity also sends trigger messages to disabled MonoBehaviours.
            if (method == null || !Live(script))
                return;
            try
            {
                method.Invoke(script, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        static void Log(Exception e) => Debug.Log(e.GetType().Name + ": " + e.Message);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            bool more = false;
            try
            {
                more = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Log(e);
            }
            if (!more)
                routines.Remove(routine);
            else
                routine.due = now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : Time.fixedDeltaTime);
        }

        internal static void Destroy(GameObject gameObject, float t) => destroys.Add((gameObject, now + t));

        internal static void Add(GameObject gameObject)
        {
            gameObject.inScene = true;
            scene.Add(gameObject);
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.inScene = false;
            scene.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
                Remove(child.gameObject);
        }
    }
}
