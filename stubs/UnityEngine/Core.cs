// Stand-in for the Unity engine, which can't be had here: objects, behaviours, coroutines,
// trigger contacts and the frame loop that runs a scene, with only what src/ and example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Each component is shallow-copied with MemberwiseClone, so a field on the copy that
            // pointed to the original's components still points there. Unity instead points such
            // references at the matching parts of the clone.
            var copy = new GameObject(original.name + "(Clone)", original.components.Select(c => c.Copy()).ToArray());
            copy.transform.position = position;
            Engine.objects.Add(copy);
            return copy;
        }
    }

    /// <summary>Not in the scene until the host adds it to Engine.objects, so a prefab stays out.</summary>
    public class GameObject : Object
    {
        public readonly Transform transform;
        public readonly Component[] components;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name, params Component[] components)
        {
            this.name = name;
            this.components = components;
            transform = new Transform { gameObject = this };
            foreach (var component in components) component.gameObject = this;
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>The host's side: the scenes by name, the loaded scene's objects, and its frames.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene, next;
        public static bool quit;
        internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static double clock;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        public static List<T> Active<T>() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>Runs one frame of the given length; a scene that LoadScene asked for is swapped in first.</summary>
        public static void Frame(float seconds)
        {
            if (next != null)
            {
                scene = next;
                next = null;
                objects.Clear();
                routines.Clear();
                touching.Clear();
                scenes[scene]();
            }
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            var behaviours = Active<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours)
                if (behaviour.gameObject.activeSelf) Call(behaviour, "Update");
            foreach (var routine in routines.ToList())
                if (routine.frame < frame && clock >= routine.until) Step(routine);
            if (Time.deltaTime > 0)
            {
                foreach (var body in Active<Rigidbody2D>())
                    body.transform.position += (Vector3)body.velocity * Time.deltaTime;
                var colliders = Active<Collider2D>();
                var now = new HashSet<(Collider2D, Collider2D)>();
                for (int i = 0; i < colliders.Count; i++)
                    for (int j = i + 1; j < colliders.Count; j++)
                    {
                        var pair = (colliders[i], colliders[j]);
                        if (!colliders[i].Overlaps(colliders[j])) continue;
                        now.Add(pair);
                        // Overlaps are checked after Update and coroutines, not in a fixed step
                        // before them, and for any two colliders, whether or not either has a
                        // Rigidbody2D. A pair that stops overlapping gets no OnTriggerExit2D.
                        // Unity runs physics before Update, needs a Rigidbody2D for trigger
                        // messages and sends OnTriggerExit2D.
                        var message = touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        Send(colliders[i], message, colliders[j]);
                        Send(colliders[j], message, colliders[i]);
                    }
                touching = now;
                foreach (var animator in Active<Animator>()) animator.Advance(Time.deltaTime);
            }
            objects.RemoveAll(doomed.Contains);
            routines.RemoveAll(r => doomed.Contains(r.owner.gameObject));
            doomed.Clear();
            Input.keys.Clear();
            Input.buttons.Clear();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.until = clock + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            routine.frame = frame;
        }

        static void Send(Collider2D to, string message, Collider2D other)
        {
            foreach (var behaviour in to.gameObject.components.OfType<MonoBehaviour>()) Call(behaviour, message, other);
        }

        static void Call(MonoBehaviour behaviour, string method, params object[] args) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, args);
    }
}
