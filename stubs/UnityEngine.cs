// A plain stand-in for the engine, written from the scripts' calls: no rendering, no collision detection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        bool Dead => destroyed || this is Component c && c.gameObject.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.Dead ? b is null || b.Dead : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        internal void Call(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }

        /// <summary>
        /// Only a GameObject can be cloned here, and components are copied shallowly, reference
        /// fields and the awoken and started flags included; Unity also accepts a component and
        /// calls Awake on the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var clone = new GameObject(source.name) { activeSelf = source.activeSelf };
            foreach (var c in source.components)
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone as T;
        }

        /// <summary>
        /// Takes effect at once here; Unity destroys the object only after the current update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            GameObject.live.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> live = new();
        public string name;
        public bool activeSelf = true;
        public Transform transform = new();
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            live.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Components lacking the method are skipped silently; by default Unity reports an error
        /// when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
                c.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        /// <summary>
        /// Moves along world axes, ignoring rotation; Unity's Translate defaults to the object's
        /// own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position.x += translation.x;
            position.y += translation.y;
            position.z += translation.z;
        }

        public void Rotate(Vector3 eulers) => rotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public struct Vector2
    {
        public float x, y;
        public static readonly Vector2 zero = new Vector2(0, 0), up = new Vector2(0, 1), left = new Vector2(-1, 0);

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 back = new Vector3(0, 0, -1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                                  a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                                  a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                                  a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static System.Random generator = new();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime = 0.02f, fixedDeltaTime = 0.02f, realtimeSinceStartup;
    }

    public static class Input
    {
        public static bool buttonHeld;
        public static bool GetMouseButton(int button) => buttonHeld;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        public float orthographicSize;
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new();
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public class Collision2D
    {
    }

    public class Animator : Behaviour
    {
    }

    public enum RigidbodyConstraints2D
    {
        None,
        FreezeRotation
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        Vector2 force;

        public void AddForce(Vector2 value) => force += value;

        internal void Step()
        {
            // A kinematic body stays still here, while Unity moves a kinematic body by its
            // velocity.
            if (!isKinematic)
            {
                velocity += (new Vector2(0, -9.81f) + force) * Time.fixedDeltaTime;
                transform.position = (Vector2)transform.position + velocity * Time.fixedDeltaTime;
            }
            force = Vector2.zero;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class PlayerLoop
    {
        public static void Frame()
        {
            var scripts = GameObject.live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            // Awake also waits for enabled here; Unity calls Awake on a disabled script of an
            // active object.
            bool Runs(MonoBehaviour s) => s != null && s.enabled && s.gameObject.activeSelf;
            foreach (var s in scripts)
                if (Runs(s) && !s.awoken)
                {
                    s.awoken = true;
                    s.Call("Awake");
                }
            foreach (var s in scripts)
                if (Runs(s) && !s.started)
                {
                    s.started = true;
                    s.Call("Start");
                }
            foreach (var s in scripts.Where(Runs))
                s.Call("FixedUpdate");
            foreach (var body in GameObject.live.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray())
                body.Step();
            foreach (var s in scripts.Where(Runs))
                s.Call("Update");
            // Advances one 0.02 s step per frame here instead of following wall-clock time as in
            // Unity.
            Time.realtimeSinceStartup += Time.deltaTime;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Action[] buildSettings;
        static int active;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>
        /// Runs at once, inside the caller's frame; Unity completes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int index)
        {
            foreach (var g in GameObject.live)
                g.destroyed = true;
            GameObject.live.Clear();
            active = index;
            buildSettings[index]();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
