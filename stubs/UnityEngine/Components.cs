// Stand-in for the engine's built-in components and services: colliders and box physics, camera,
// renderers, animator, audio source, Application, PlayerPrefs, Debug and Screen. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The world box: position, size times lossy scale; rotation is ignored.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            // Unity's BoxCollider also has a center offset; here the box always sits on the
            // transform's position.
            var c = transform.position;
            var s = Vector3.Scale(size, transform.lossyScale);
            var h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            min = c - h;
            max = c + h;
        }
    }

    public class Collision
    {
        public GameObject gameObject => collider.gameObject;
        public Collider collider { get; internal set; }
    }

    /// <summary>Box contacts after each fixed step, and raycasts against the same boxes.</summary>
    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> s_Touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Live()
        {
            var list = new List<BoxCollider>();
            foreach (var c in Engine.s_Components)
                if (c is BoxCollider b && b.enabled && b.gameObject.activeInHierarchy) list.Add(b);
            return list;
        }

        static bool IsAncestor(Transform a, Transform b)
        {
            for (var t = b.parent; t != null; t = t.parent)
                if (t == a) return true;
            return false;
        }

        static Collider OwnerCollider(Transform t)
        {
            for (var p = t.parent; p != null; p = p.parent)
            {
                var c = p.gameObject.GetComponent<Collider>();
                if (c != null) return c;
            }
            return null;
        }

        static bool Ignored(BoxCollider a, BoxCollider b)
        {
            if (a.gameObject == b.gameObject || IsAncestor(a.transform, b.transform) || IsAncestor(b.transform, a.transform)) return true;
            var oa = OwnerCollider(a.transform);
            return oa != null && oa == OwnerCollider(b.transform);
        }

        internal static void Step()
        {
            var live = Live();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            var boxes = new List<(Vector3 min, Vector3 max)>();
            foreach (var b in live) { b.Bounds(out var min, out var max); boxes.Add((min, max)); }
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var (amin, amax) = boxes[i];
                    var (bmin, bmax) = boxes[j];
                    // Any two overlapping boxes raise OnCollisionEnter with no Rigidbody, which
                    // Unity requires. No OnCollisionStay or OnCollisionExit is ever sent.
                    bool overlap = amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
                    if (overlap && !Ignored(live[i], live[j])) now.Add((live[i], live[j]));
                }
            var before = s_Touching;
            s_Touching = now;
            foreach (var pair in now)
            {
                if (before.Contains(pair)) continue;
                Notify(pair.Item1, pair.Item2);
                Notify(pair.Item2, pair.Item1);
            }
        }

        static void Notify(BoxCollider self, BoxCollider other)
        {
            if (self.m_Destroyed) return;
            var collision = new Collision { collider = other };
            foreach (var mb in self.gameObject.GetComponents<MonoBehaviour>())
                Engine.Send(mb, "OnCollisionEnter", collision);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            foreach (var b in Live())
            {
                b.Bounds(out var min, out var max);
                // tmin starts at 0, so a ray whose origin lies inside a box hits it at distance 0.
                // Unity does not report colliders the ray starts inside.
                float tmin = 0, tmax = best;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
                    float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (miss) continue;
                best = tmin;
                found = true;
                // Only the collider is set; Unity also fills point, normal and distance.
                hit = new RaycastHit { collider = b };
            }
            return found;
        }
    }

    /// <summary>A pinhole camera: vertical field of view, looking along its forward axis.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public Color backgroundColor { get; set; }

        public static Camera main
        {
            get
            {
                foreach (var c in Engine.s_Components)
                    if (c is Camera cam && cam.m_Running && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            var local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float f = 1 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = Screen.width / (float)Screen.height;
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x * f / aspect / local.z / 2, 0.5f + local.y * f / local.z / 2, local.z);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            float f = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = Screen.width / (float)Screen.height;
            var dir = new Vector3((screen.x / Screen.width * 2 - 1) * f * aspect, (screen.y / Screen.height * 2 - 1) * f, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = { new Material() };
        /// <summary>
        /// Unity's material getter gives the renderer its own copy on first use. Here the held
        /// Material is returned, so a change reaches anything else using that same object.
        /// </summary>
        public Material material { get => m_Materials[0]; set => m_Materials[0] = value; }
        /// <summary>A copy: changes take effect only when the array is assigned back.</summary>
        public Material[] materials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])value.Clone(); }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    /// <summary>Records the state it was told to play.</summary>
    public class Animator : Behaviour
    {
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        float m_StartedAt;

        public void Play()
        {
            isPlaying = clip != null;
            m_StartedAt = Time.time;
        }

        public void Stop() => isPlaying = false;

        /// <summary>A clip that does not loop stops after its length.</summary>
        internal void Tick()
        {
            if (isPlaying && !loop && Time.time - m_StartedAt >= clip.length) isPlaying = false;
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.GetFullPath("PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => Engine.QuitRequested = true;
    }

    /// <summary>Kept as a JSON file in persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static string s_File;
        static Dictionary<string, JsonElement> s_Values;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != s_File)
                {
                    s_File = file;
                    s_Values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                }
                return s_Values;
            }
        }

        static void Set<T>(string key, T value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(s_File, JsonSerializer.Serialize(s_Values));
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at a portrait 1080 by 1920, unlike Unity, which reports the real display or window
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }
}
