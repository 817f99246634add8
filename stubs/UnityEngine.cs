// A plain stand-in for the Unity engine, not Unity: only the members that src/ and example/ call,
// with a small frame loop (Engine.Frame) and a plain 2D physics step, so that the scripts can run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, Quaternion.identity);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Only the name, the tag and the position carry over to the copy here, unlike Unity,
            // which copies every component and child of the original.
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.transform.position = position;
            return clone;
        }

        /// <summary>
        /// Given a component, this stub removes its whole GameObject, unlike Unity, which destroys
        /// only that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj as GameObject ?? ((Component)obj).gameObject, Time.time + t));

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Awake is never sent in this stub, unlike Unity, which calls it before OnEnable.
            Engine.Send(component, "OnEnable");
            return component;
        }

        /// <summary>
        /// Here the flag only changes, unlike Unity, which also sends OnEnable or OnDisable to the
        /// object's enabled scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            // Turning a behaviour off sends nothing in this stub, unlike Unity, which sends
            // OnDisable.
            set { bool was = on; on = value; if (value && !was) Engine.Send(this, "OnEnable"); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            var running = new Engine.Routine { routine = routine };
            Engine.routines.Add(running);
            Engine.Resume(running);
        }

        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.routine == routine);
    }

    public class Transform : Component
    {
        Vector3 local;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public Vector3 position
        {
            // The parent's rotation and scale are ignored here, unlike Unity, which applies them;
            // localScale never moves a position.
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            var world = position;
            parent = newParent;
            position = world;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Bounds
    {
        public Vector3 min, max;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size;

        public Bounds bounds
        {
            get
            {
                var half = new Vector3(size.x / 2, size.y / 2, 0);
                return new Bounds { min = transform.position - half, max = transform.position + half };
            }
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force) =>
            velocity = new Vector2(velocity.x + force.x / mass * Engine.step, velocity.y + force.y / mass * Engine.step);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new();
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.GetValueOrDefault(name);
    }

    public enum KeyCode { A, D, S, W, Space, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        internal static KeyCode[] held = { }, down = { };
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    public static class Screen
    {
        /// <summary>
        /// The stub reports a fixed 1920 by 1080, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type argument is ignored here, unlike Unity, where AddComponent also adds the
        /// required component.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public static class Application
    {
        public static bool isPlaying { get; private set; } = true;
        public static void Quit() => isPlaying = false;
    }

    // The host's side: the scene, and frames of 0.02 s.
    public static class Engine
    {
        internal const float step = 0.02f;
        const float gravity = 9.81f;

        internal class Routine { public IEnumerator routine; public float due; }

        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Routine> routines = new();
        internal static readonly List<(GameObject obj, float due)> destroys = new();
        static HashSet<(Collider2D, Collider2D)> contacts = new();

        internal static void Clear()
        {
            objects.Clear();
            routines.Clear();
            destroys.Clear();
            contacts.Clear();
        }

        internal static void Send(Component target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

        internal static void Resume(Routine running)
        {
            if (running.routine.MoveNext())
                running.due = Time.time + ((running.routine.Current as WaitForSeconds)?.seconds ?? 0);
            else
                routines.Remove(running);
        }

        static List<MonoBehaviour> Scripts() => Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled).ToList();

        static void Call(string message)
        {
            foreach (var script in Scripts())
                if (script.started && script.enabled && script.gameObject.activeSelf)
                    Send(script, message);
        }

        public static void Frame(params KeyCode[] keys)
        {
            Input.down = keys.Except(Input.held).ToArray();
            Input.held = keys;
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            if (Time.timeScale > 0)
            {
                Call("FixedUpdate");
                Physics();
            }
            Call("Update");
            foreach (var running in routines.Where(r => Time.time >= r.due).ToList())
                if (routines.Contains(running))
                    Resume(running);
            Call("LateUpdate");
            foreach (var gone in destroys.Where(d => Time.time >= d.due).ToList())
            {
                destroys.Remove(gone);
                objects.Remove(gone.obj);
            }
            Time.time += step * Time.timeScale;
        }

        static Rigidbody2D Body(Collider2D collider) =>
            collider.GetComponent<Rigidbody2D>() ?? collider.transform.parent?.GetComponent<Rigidbody2D>();

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        static void Physics()
        {
            var colliders = Object.FindObjectsOfType<Collider2D>();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity = new Vector2(body.velocity.x, body.velocity.y - gravity * step);
                body.transform.position += new Vector3(body.velocity.x * step, body.velocity.y * step, 0);
                foreach (var own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                    foreach (var ground in colliders.Where(c => !c.isTrigger && Body(c) == null))
                        if (body.velocity.y < 0 && Overlap(own.bounds, ground.bounds))
                        {
                            var p = body.transform.position;
                            body.transform.position = new Vector3(p.x, ground.bounds.max.y + own.size.y / 2, p.z);
                            body.velocity = new Vector2(body.velocity.x, 0);
                        }
            }

            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && (Body(a) != null || Body(b) != null) && Overlap(a.bounds, b.bounds))
                        touching.Add((a, b));
                }
            foreach (var pair in touching.Except(contacts)) Tell(pair, "OnTriggerEnter2D");
            foreach (var pair in contacts.Except(touching)) Tell(pair, "OnTriggerExit2D");
            contacts = touching;
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var script in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, message, pair.b);
            foreach (var script in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, message, pair.a);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;

        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name)
        {
            // Loading happens at once here and sceneLoaded receives only the Scene, unlike Unity,
            // where loading completes on the next frame and the event also passes a LoadSceneMode.
            Engine.Clear();
            active = new Scene { name = name };
            sceneLoaded?.Invoke(active);
        }
    }
}
