// A stand-in for the Unity engine (UnityEngine): just the members the game's scripts, its start and its tests call.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class SerializeField : System.Attribute { }
    public class HideInInspector : System.Attribute { }
    /// <summary>
    /// The required type is ignored in this stub; in Unity the attribute makes AddComponent add the
    /// required component as well.
    /// </summary>
    public class RequireComponent : System.Attribute { public RequireComponent(System.Type type) { } }

    public enum KeyCode { Tab, Escape, LeftShift, Q, Alpha1, Alpha2, Alpha3, Alpha4 }
    public enum CursorLockMode { None, Locked }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => System.MathF.Sqrt(Dot(this, this));
        /// <summary>
        /// A zero vector gives NaN components in this stub, whereas Unity's normalized returns the
        /// zero vector for very short vectors.
        /// </summary>
        public Vector3 normalized => this * (1 / magnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * System.MathF.PI / 360, s = System.MathF.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, System.MathF.Cos(half));
        }
        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public class Collision
    {
        public Transform transform;
    }

    public class Object
    {
        static readonly List<(GameObject obj, float time)> dying = new List<(GameObject, float)>();

        internal virtual bool destroyed => false;

        static bool Gone(Object obj) => obj is null || obj.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only the root object's components are copied; Unity also clones every child object, and
        /// this stub leaves children behind.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            var copies = new Dictionary<Component, Component> { [original.transform] = copy.transform };
            foreach (var component in original.components.Skip(1))
            {
                var clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (var clone in copy.components.Skip(1))
            {
                if (clone is MonoBehaviour behaviour)
                    behaviour.started = false;
                foreach (var field in clone.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.GetValue(clone) is Component target && copies.TryGetValue(target, out var mapped))
                        field.SetValue(clone, mapped);
            }
            return copy;
        }

        /// <summary>
        /// Casting to GameObject means that passing a component throws in this stub; Unity's
        /// Destroy also accepts a component and removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => dying.Add(((GameObject)obj, Time.time + t));

        internal static void DestroyDue()
        {
            foreach (var due in dying.Where(d => d.time <= Time.time).ToList())
            {
                dying.Remove(due);
                due.obj.Kill();
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool killed;

        public string name;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
                scene.Add(this);
        }

        public static GameObject Prefab(string name) => new GameObject(name, false);

        internal override bool destroyed => killed;

        internal void Kill()
        {
            killed = true;
            scene.Remove(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity also gives null when no active object has the tag, but for a tag that is not
        /// defined at all this stub gives null, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>())
                behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool destroyed => gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Call(string methodName, params object[] args) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void SetParent(Transform newParent)
        {
            var keepPosition = position;
            var keepRotation = rotation;
            parent = newParent;
            position = keepPosition;
            rotation = keepRotation;
        }
    }

    public class Camera : Component { }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>
        /// Only snaps to the terrain height; unlike Unity's controller, it does not stop at other
        /// colliders.
        /// </summary>
        public void Move(Vector3 motion)
        {
            var next = transform.position + motion;
            float ground = Terrain.activeTerrain.SampleHeight(next) + radius;
            isGrounded = next.y <= ground;
            if (isGrounded)
                next.y = ground;
            transform.position = next;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public void AddForce(Vector3 force) => velocity = velocity + force * (0.02f / mass);
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Every collider is treated as a sphere of its radius; Unity tests the ray against each
        /// collider's real shape.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                var offset = origin - collider.transform.position;
                float along = Vector3.Dot(offset, direction), inside = Vector3.Dot(offset, offset) - collider.radius * collider.radius;
                float distance = -along - System.MathF.Sqrt(along * along - inside);
                if (inside > 0 && distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo = new RaycastHit { transform = collider.transform, point = origin + direction * distance };
                }
            }
            return hitInfo.transform is not null;
        }

        public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask) =>
            Object.FindObjectsOfType<Collider>().Any(c => (layerMask.value & 1 << c.gameObject.layer) != 0
                && Vector3.Distance(position, c.transform.position) <= radius + c.radius);

        internal static void Simulate()
        {
            // Bodies only move by their velocity here, while Unity's Rigidbody also applies
            // gravity by default.
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            var colliders = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                    if (Vector3.Distance(colliders[i].transform.position, colliders[j].transform.position) < colliders[i].radius + colliders[j].radius)
                        now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now.Except(touching))
            {
                // Any two overlapping colliders get these messages in this stub; Unity only sends
                // trigger and collision events when at least one of the pair has a Rigidbody.
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = b.transform });
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = a.transform });
                }
            }
            foreach (var (a, b) in touching.Except(now).Where(p => p.Item1 != null && p.Item2 != null && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                a.gameObject.SendMessage("OnTriggerExit", b);
                b.gameObject.SendMessage("OnTriggerExit", a);
            }
            touching = now;
        }
    }

    public class TerrainData
    {
        public Vector3 size;
        public int heightmapResolution;
        float[,] heights;

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            if (heights?.GetLength(0) != heightmapResolution)
                heights = new float[heightmapResolution, heightmapResolution];
            for (int i = 0; i < values.GetLength(0); i++)
                for (int j = 0; j < values.GetLength(1); j++)
                    heights[yBase + i, xBase + j] = Mathf.Clamp(values[i, j], 0, 1);
        }

        internal float Height(float u, float v)
        {
            if (heights is null)
                return 0;
            int last = heights.GetLength(0) - 1;
            float x = Mathf.Clamp(u * last, 0, last), z = Mathf.Clamp(v * last, 0, last);
            int x0 = (int)System.MathF.Min(x, last - 1), z0 = (int)System.MathF.Min(z, last - 1);
            float fx = x - x0, fz = z - z0;
            return (heights[z0, x0] * (1 - fx) + heights[z0, x0 + 1] * fx) * (1 - fz)
                + (heights[z0 + 1, x0] * (1 - fx) + heights[z0 + 1, x0 + 1] * fx) * fz;
        }
    }

    public class Terrain : Component
    {
        public static Terrain activeTerrain;
        public TerrainData terrainData;

        public Terrain() { activeTerrain = this; }

        public float SampleHeight(Vector3 worldPosition)
        {
            var local = worldPosition - transform.position;
            return terrainData.Height(local.x / terrainData.size.x, local.z / terrainData.size.z) * terrainData.size.y;
        }
    }

    public static class Mathf
    {
        static readonly int[] permutation = Permutation();

        static int[] Permutation()
        {
            var rng = new System.Random(0);
            var order = Enumerable.Range(0, 256).OrderBy(_ => rng.Next()).ToArray();
            return order.Concat(order).ToArray();
        }

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float PerlinNoise(float x, float y)
        {
            int xi = (int)System.MathF.Floor(x), yi = (int)System.MathF.Floor(y);
            float xf = x - xi, yf = y - yi, u = Fade(xf), v = Fade(yf);
            xi &= 255;
            yi &= 255;
            int a = permutation[xi] + yi, b = permutation[xi + 1] + yi;
            float bottom = Lerp(Gradient(permutation[a], xf, yf), Gradient(permutation[b], xf - 1, yf), u);
            float top = Lerp(Gradient(permutation[a + 1], xf, yf - 1), Gradient(permutation[b + 1], xf - 1, yf - 1), u);
            return Clamp((Lerp(bottom, top, v) + 1) / 2, 0, 1);
        }

        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static float Gradient(int hash, float x, float y) => ((hash & 1) == 0 ? x : -x) + ((hash & 2) == 0 ? y : -y);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * rng.Next(16777217) / 16777216f;
        public static int Range(int minInclusive, int maxExclusive) => rng.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1f;
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Hold(IEnumerable<string> tokens)
        {
            held = new HashSet<string>(tokens.Where(t => !t.Contains('=')));
            axes = tokens.Where(t => t.Contains('=')).Select(t => t.Split('='))
                .ToDictionary(p => p[0].Replace('_', ' '), p => float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
        }

        internal static void EndFrame() => before = new HashSet<string>(held);

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !before.Contains(key.ToString());
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => before.Contains(buttonName) && !held.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        static readonly Dictionary<string, float> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static float GetFloat(string key) => prefs.TryGetValue(key, out var value) ? value : 0;

        public static void SetFloat(string key, float value)
        {
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }
    }

    public static class Application
    {
        public static bool hasQuit;
        public static int targetFrameRate = 60;

        /// <summary>
        /// Only sets a flag; Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() => hasQuit = true;

        public static void Step()
        {
            Time.deltaTime = Time.timeScale / targetFrameRate;
            Time.time += Time.deltaTime;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy))
                behaviour.Call("Update");
            Physics.Simulate();
            Object.DestroyDue();
            SceneManager.LoadPending();
            Input.EndFrame();
        }
    }
}
