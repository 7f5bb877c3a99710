// Stand-in for Unity's built-in components and assets: colliders and physics, camera, renderers, animation, audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Collider() { Physics.colliders.Add(this); }

        // The world axis-aligned box around the collider's box.
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            var m = transform.localToWorldMatrix;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue); max = -min;
            for (int i = 0; i < 8; i++)
            {
                var p = m.MultiplyPoint3x4(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
                min = Vector3.Min(min, p); max = Vector3.Max(max, p);
            }
        }
        internal bool Live { get { return !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }
    public class BoxCollider : Collider { }

    /// <summary>
    /// Carries only the collider. Unity's RaycastHit also gives the point, normal and distance.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct LayerMask
    {
        internal static string[] names;
        static string[] Names
        {
            get
            {
                if (names == null)
                {
                    string file = Path.Combine(Simulation.AssetRoot, "Assets/Layers.txt");
                    names = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Trim()).ToArray() : new[] { "Default" };
                }
                return names;
            }
        }
        public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
    }

    public static class Physics
    {
        internal static List<Collider> colliders = new List<Collider>();
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        internal static void Clear() { colliders.Clear(); touching.Clear(); }

        // Trigger enter/exit between overlapping boxes, sent to each collider's own GameObject.
        internal static void Step()
        {
            colliders.RemoveAll(c => c.m_Destroyed);
            var live = colliders.Where(c => c.Live).ToArray();
            var mins = new Vector3[live.Length]; var maxs = new Vector3[live.Length];
            for (int i = 0; i < live.Length; i++) live[i].Bounds(out mins[i], out maxs[i]);
            var now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    if (!live[i].isTrigger && !live[j].isTrigger) continue;
                    if (mins[i].x > maxs[j].x || mins[j].x > maxs[i].x || mins[i].y > maxs[j].y || mins[j].y > maxs[i].y || mins[i].z > maxs[j].z || mins[j].z > maxs[i].z) continue;
                    now.Add(Tuple.Create(live[i], live[j]));
                }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToArray())
            {
                if (!p.Item1.Live || !p.Item2.Live) continue;
                Messages.Send(p.Item1.gameObject, "OnTriggerEnter", p.Item2);
                Messages.Send(p.Item2.gameObject, "OnTriggerEnter", p.Item1);
            }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToArray())
            {
                if (!p.Item1.Live || !p.Item2.Live) continue;
                Messages.Send(p.Item1.gameObject, "OnTriggerExit", p.Item2);
                Messages.Send(p.Item2.gameObject, "OnTriggerExit", p.Item1);
            }
            touching = now;
        }

        /// <summary>
        /// Tests world axis-aligned bounds, so a rotated box is hit wherever its bounds are. A ray
        /// that starts inside a box hits it at distance 0, whereas Unity does not report colliders
        /// the ray starts inside.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (var c in colliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                float t;
                if (!Slab(ray, min, max, out t) || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }

        static bool Slab(Ray r, Vector3 min, Vector3 max, out float t)
        {
            float t0 = 0, t1 = float.MaxValue;
            for (int a = 0; a < 3; a++)
            {
                float o = r.origin[a], d = r.direction[a];
                if (Mathf.Abs(d) < 1e-8f) { if (o < min[a] || o > max[a]) { t = 0; return false; } continue; }
                float n = (min[a] - o) / d, f = (max[a] - o) / d;
                if (n > f) { var x = n; n = f; f = x; }
                t0 = Mathf.Max(t0, n); t1 = Mathf.Min(t1, f);
                if (t0 > t1) { t = 0; return false; }
            }
            t = t0;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Falls back to any enabled camera when none is tagged MainCamera. Unity's Camera.main
        /// returns null in that case.
        /// </summary>
        public static Camera main
        {
            get
            {
                var cams = Scene.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToArray();
                return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }
        public float pixelWidth { get { return rect.width * Screen.width; } }
        public float pixelHeight { get { return rect.height * Screen.height; } }
        public float aspect { get { return pixelHeight == 0 ? 1 : pixelWidth / pixelHeight; } }
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float vx = ((p.x - rect.x * Screen.width) / pixelWidth) * 2 - 1, vy = ((p.y - rect.y * Screen.height) / pixelHeight) * 2 - 1;
            if (orthographic)
                return new Ray(transform.position + transform.rotation * new Vector3(vx * orthographicSize * aspect, vy * orthographicSize, 0), transform.forward);
            float h = HalfHeight(1);
            return new Ray(transform.position, transform.rotation * new Vector3(vx * h * aspect, vy * h, 1));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(l.z == 0 ? 1e-5f : l.z);
            return new Vector3((l.x / (h * aspect) + 1) * 0.5f * pixelWidth + rect.x * Screen.width, (l.y / h + 1) * 0.5f * pixelHeight + rect.y * Screen.height, l.z);
        }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class TextAsset : Object
    {
        public string text = "";
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
    }
    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) { name = source.name; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material m_Instance;
        public Material material
        {
            get { return m_Instance ?? (m_Instance = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material()); }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.gray;
        public static Material skybox;
        internal static void Reset() { fog = false; fogColor = Color.gray; skybox = null; }
    }

    public enum WrapMode { Loop = 2, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        public float length { get { return clip.length; } }
        public float speed = 1f, time;
        public bool enabled;
        public WrapMode wrapMode;
        public float normalizedTime { get { return length > 0 ? time / length : 0; } }
    }

    // Legacy animation: clips by name that play and advance with (scaled) time.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        Dictionary<string, AnimationState> states;

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (var c in clips.Concat(new[] { clip })) if (c != null && !states.ContainsKey(c.name))
                            states[c.name] = new AnimationState { clip = c, wrapMode = c.wrapMode };
                }
                return states;
            }
        }
        public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
        public bool isPlaying { get { return States.Values.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

        public bool Play() { return clip != null && Play(clip.name); }
        // Plays the clip from its start unless it is already playing; stops the others.
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (var o in States.Values) if (o != s) { o.enabled = false; o.time = 0; }
            if (!s.enabled) { s.enabled = true; s.time = 0; }
            return true;
        }
        /// <summary>
        /// Switches at once. Unity fades the clip in and the others out over a short time.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }

        void Start() { if (clip != null && !isPlaying) Play(); }

        void Update()
        {
            foreach (var s in States.Values.Where(s => s.enabled).ToArray())
            {
                s.time += Time.deltaTime * s.speed;
                if (s.length <= 0 || s.time < s.length) continue;
                // Any mode other than Loop and ClampForever stops the clip at its end. Unity would
                // instead play it back and forth under PingPong.
                if (s.wrapMode == WrapMode.Loop) s.time %= s.length;
                else if (s.wrapMode == WrapMode.ClampForever) s.time = s.length;
                else { s.enabled = false; s.time = 0; }
            }
        }
    }

    public class AudioClip : Object { public float length = 1f; }

    // Plays nothing; records what it was asked to play in Simulation.Sounds.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play()
        {
            if (clip == null) return;
            Simulation.Sounds.Add((loop ? "loop " : "play ") + clip.name);
        }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) Simulation.Sounds.Add("once " + c.name); }
    }
}
