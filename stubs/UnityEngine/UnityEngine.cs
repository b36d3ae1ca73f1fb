// Stand-in for the Unity engine, not Unity's code: only the members that src/ calls, doing their
// work plainly, with no rendering, no sound device and no physics beyond the circle overlaps that
// Engine.cs checks each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object does not override ==, so a destroyed object still compares unequal to null here.
    /// Unity makes a destroyed object equal to null.
    /// </summary>
    public class Object
    {
        public string name;

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>
        /// Copies the object, its components and its children into the scene; references among
        /// them point at the copies, as in Unity.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>();
            var copy = original.Copy(map);
            foreach (var component in map.Values.OfType<Component>())
                Remap(component, map);
            copy.name += "(Clone)";
            copy.transform.parentTransform = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static void Remap(Component component, Dictionary<object, object> map)
        {
            if (component is MonoBehaviour script)
                script.started = false;
            for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(component);
                    if (value != null && map.TryGetValue(value, out var copy))
                        field.SetValue(component, copy);
                    else if (value is Array array)
                    {
                        array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array.GetValue(i) is object item && map.TryGetValue(item, out copy))
                                array.SetValue(copy, i);
                        field.SetValue(component, array);
                    }
                }
        }

        /// <summary>The object leaves the scene at the end of the frame, or t seconds later.</summary>
        public static void Destroy(GameObject obj, float t = 0f) => Engine.Destroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Live().SelectMany(gameObject => gameObject.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool inScene;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable message is sent here, nor when enabled changes. Unity sends
        /// them whenever activation or enabled state changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws. Here any
        /// string works as a tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(gameObject => gameObject.tag == tag);

        internal GameObject Copy(Dictionary<object, object> map)
        {
            var copy = (GameObject)Clone();
            map[this] = copy;
            copy.components = components.Select(component => (Component)(map[component] = component.Clone())).ToList();
            copy.transform = (Transform)map[transform];
            copy.transform.children = transform.children.Select(child => child.gameObject.Copy(map).transform).ToList();
            Engine.Add(copy);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Positions are world positions: a child is copied and destroyed with its parent and is
    /// active only while it is, but does not move with it.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        /// <summary>A child of a prefab leaves the scene with it.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                if (value != null && !value.gameObject.inScene)
                    Engine.Remove(gameObject);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();

        /// <summary>
        /// A trigger stays set for good here and GetBool reads it, whereas Unity resets a trigger
        /// once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);

        public bool GetBool(string name) => triggers.Contains(name);
    }

    public class AudioClip : Object
    {
    }

    /// <summary>There is no sound device here: a clip played is logged by its name.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound " + clip.name);
    }

    public class Sprite : Object
    {
    }

    public static class Debug
    {
        /// <summary>
        /// The game time is put in front of each message here, which Unity's Debug.Log does not do.
        /// </summary>
        public static void Log(object message) => Console.WriteLine($"[{Time.time:0.00}] {message}");
    }

    /// <summary>Kept in memory for the run of the program.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>Leaves out max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);

        /// <summary>Takes in both min and max.</summary>
        public static float Range(float min, float max) => min + (max - min) * random.Next(0x1000001) / 0x1000000f;
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// deltaTime always equals fixedDeltaTime here, so each Update covers exactly one fixed
        /// step. In Unity it follows the real frame time.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float time => (float)Engine.now;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        /// <summary>A negative step moves away from target.</summary>
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance == 0 || distance <= maxDistanceDelta)
                return target;
            float step = maxDistanceDelta / distance;
            return new Vector2(current.x + (target.x - current.x) * step, current.y + (target.y - current.y) * step);
        }
    }

    /// <summary>Holds the Euler angles that it was made from; nothing here turns by it.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
