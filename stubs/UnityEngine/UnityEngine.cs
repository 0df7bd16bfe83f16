// Plain stand-in for the Unity engine, which is not rebuilt: one scene of GameObjects with their
// components and messages, prefabs, a camera over a fixed screen and a 2D point test, with only
// the members that the game calls and the host's calls that set the input and run a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: a fresh scene, and one frame of it.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();

        public static void NewScene()
        {
            scene.Clear();
            Input.Clear();
            SceneManagement.SceneManager.requestedScene = null;
        }

        /// <summary>
        /// Starts each behaviour not yet started, then updates every live one.
        /// </summary>
        public static void Frame()
        {
            List<MonoBehaviour> behaviours = scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b))
            {
                behaviour.Call("Update");
            }
            Input.EndFrame();
        }

        internal static T Find<T>()
        {
            return scene.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.destroyed;
        }

        /// <summary>
        /// Copies a GameObject with its components and their fields; references to the original's
        /// own object, transform or components point at the copy's.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)", prefab: true) { tag = source.tag };
            var copies = new Dictionary<object, object> { { source, copy }, { source.transform, copy.transform } };
            foreach (Component component in source.components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseClone();
                copies[component] = clone;
                copy.components.Add(clone);
            }
            foreach (Component clone in copy.components.Skip(1))
            {
                for (Type type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(clone);
                        if (value != null && copies.TryGetValue(value, out object replacement))
                        {
                            field.SetValue(clone, replacement);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.parent = parent;
            copy.AddToScene();
            return copy;
        }

        /// <summary>
        /// Takes a GameObject out of the scene at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            Engine.scene.Remove(gameObject);
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool inScene;
        public string name;
        public string tag = "Untagged";

        public Transform transform => (Transform)components[0];

        /// <summary>
        /// A prefab is kept out of the scene: its components neither wake nor update.
        /// </summary>
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            Add(new Transform());
            if (!prefab)
            {
                AddToScene();
            }
        }

        internal void AddToScene()
        {
            inScene = true;
            Engine.scene.Add(this);
            components.ToList().ForEach(c => c.Call("Awake"));
        }

        /// <summary>
        /// The engine makes components itself: one with no parameterless constructor is made
        /// without running a constructor.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            ConstructorInfo constructor = typeof(T).GetConstructor(Type.EmptyTypes);
            T component = (T)(constructor != null ? constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(typeof(T)));
            Add(component);
            if (inScene)
            {
                component.Call("Awake");
            }
            return component;
        }

        void Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(o => o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void Call(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        /// <summary>
        /// Nothing rotates, so world and self space move alike.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + translation;
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A sprite's bounds are a 1 x 1 placeholder centred on its object.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, new Vector3(1, 1, 0));
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    /// <summary>
    /// A blank placeholder; no art is drawn.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// An orthographic camera over a screen of pixelWidth by pixelHeight pixels.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public int pixelWidth = 800;
        public int pixelHeight = 600;

        public static Camera main => Engine.Find<Camera>();

        public Ray ScreenPointToRay(Vector3 position)
        {
            float worldPerPixel = 2 * orthographicSize / pixelHeight;
            Vector3 origin = transform.position;
            return new Ray(new Vector3(origin.x + (position.x - pixelWidth / 2f) * worldPerPixel,
                origin.y + (position.y - pixelHeight / 2f) * worldPerPixel, origin.z), new Vector3(0, 0, 1));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Hits the first scene object whose renderer bounds hold the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (GameObject gameObject in Engine.scene)
            {
                Renderer renderer = gameObject.GetComponent<Renderer>();
                if (renderer != null && Math.Abs(origin.x - renderer.bounds.center.x) <= renderer.bounds.size.x / 2
                    && Math.Abs(origin.y - renderer.bounds.center.y) <= renderer.bounds.size.y / 2)
                {
                    return new RaycastHit2D { transform = gameObject.transform };
                }
            }
            return new RaycastHit2D();
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.transform != null;
        }
    }

    /// <summary>
    /// Each frame's input, set by the host before it runs the frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static float scrollWheel;
        public static bool[] mouseButtons = new bool[3];
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool[] lastFrameButtons = new bool[3];

        public static bool GetMouseButton(int button) => mouseButtons[button];
        public static bool GetMouseButtonDown(int button) => mouseButtons[button] && !lastFrameButtons[button];
        public static bool GetMouseButtonUp(int button) => !mouseButtons[button] && lastFrameButtons[button];
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0;
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        internal static void EndFrame()
        {
            mouseButtons.CopyTo(lastFrameButtons, 0);
        }

        internal static void Clear()
        {
            mousePosition = new Vector3(0, 0, 0);
            scrollWheel = 0;
            Array.Clear(mouseButtons);
            Array.Clear(lastFrameButtons);
            keys.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum Space { World, Self }

    public enum KeyCode { Alpha3 = 51 }

    public class SerializeField : Attribute
    {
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct Ray2D
    {
        public Vector2 origin, direction;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// Set by the host: whether the pointer is over a UI element this frame.
        /// </summary>
        public bool pointerOverUI;

        public static EventSystem current => Engine.Find<EventSystem>();

        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The last scene asked for, for the host to read; no other scene is written.
        /// </summary>
        public static string requestedScene;

        public static void LoadScene(string sceneName)
        {
            requestedScene = sceneName;
        }
    }
}
