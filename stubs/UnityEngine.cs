// Stand-in for the Unity engine (UnityEngine), not Unity's own code: the members the game's scripts call,
// written from those calls, so that the scripts run on .NET under the host in host/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// Marks the object destroyed at once, so == null is true immediately. Unity defers the
        /// actual destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Destroy(child.gameObject);
                foreach (var component in go.components)
                    component.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                Engine.Objects.Remove(go);
            }
        }

        /// <summary>
        /// Casts to GameObject, so passing a component throws here. Unity accepts a component and
        /// keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static Object[] FindSceneObjectsOfType(Type type)
        {
            var found = Engine.Objects.SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }

        static bool IsNull(Object obj) => (object)obj == null || obj.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !IsNull(obj);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Objects.Add(this);
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        /// <summary>
        /// Only sets the flag. Unlike Unity, no OnEnable or OnDisable message reaches the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                if (Engine.awaking != null)
                    Engine.awaking.Add(behaviour);
                else
                    behaviour.Send("Awake");
            }
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in transform)
            {
                var found = child.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// Matches only a direct child's name. Unity's Find also takes a slash-separated path to
        /// deeper children.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Rect
    {
        public float width;
        public float height;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;

        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Send(string message)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        public void StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Engine.StartRoutine(this, methodName, (IEnumerator)method.Invoke(this, null));
        }

        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, null, routine);

        public void StopCoroutine(string methodName)
        {
            foreach (var routine in Engine.routines.Where(r => r.owner == this && r.name == methodName))
                routine.done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            if (clip)
                Engine.Lines.Add("sound " + gameObject.name + ": " + clip.name);
        }

        public void Stop() => Engine.Lines.Add("stop " + gameObject.name);
    }

    public class Animator : Behaviour
    {
        static readonly List<string> names = new List<string>();

        /// <summary>
        /// Returns the name's position in a list rather than a hash as Unity does, so values differ
        /// from Unity's.
        /// </summary>
        public static int StringToHash(string name)
        {
            if (!names.Contains(name))
                names.Add(name);
            return names.IndexOf(name);
        }

        public void SetTrigger(int id) => Engine.Lines.Add("anim " + gameObject.name + ": " + names[id]);

        public void SetBool(string name, bool value) => Engine.Lines.Add("anim " + gameObject.name + ": " + name + " = " + value);
    }

    public enum KeyCode
    {
        A, D, F, O, S, Space, Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 seconds, unlike Unity, where deltaTime is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// max is never returned here, whereas Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Lines.Add("Log: " + message);
        public static void LogError(object message) => Engine.Lines.Add("Error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only and are lost when the process ends. Unity saves them between
        /// runs.
        /// </summary>
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.Scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not one of the host's scenes");
                return null;
            }
            Engine.pendingScene = sceneName;
            return Engine.pendingLoad = new AsyncOperation();
        }
    }
}
