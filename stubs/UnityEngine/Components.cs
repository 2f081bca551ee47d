// A stand-in for the Unity engine: rendering, camera, light, animation, sound, particles and 2D colliders,
// kept as plain state that the scripts and the host read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Vector2 size;

        /// <summary>
        /// Host side: a blank sprite of the given size in world units.
        /// </summary>
        public static Sprite Blank(float width, float height) { return new Sprite { size = new Vector2(width, height), name = "Blank" }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        bool isEnabled = true;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public int sortingOrder;
        /// <summary>
        /// Gives a new white Material the first time rather than a copy of the renderer's shared
        /// material, unlike Unity.
        /// </summary>
        [System.NonSerialized] Material ownMaterial;

        /// <summary>
        /// A per-renderer copy of the material.
        /// </summary>
        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }

        /// <summary>
        /// Centred on the transform's position and sized from the sprite size and the absolute
        /// lossy scale, so rotation and pivot are ignored, unlike Unity.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector2 size = sprite == null ? new Vector2(0, 0) : sprite.size;
                return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), 0));
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The first active, enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.Live())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        /// <summary>
        /// Always uses orthographic math from orthographicSize and ignores camera rotation, unlike
        /// Unity, which also handles perspective and rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                p.y + (position.y / Screen.height * 2f - 1f) * halfHeight, p.z + position.z);
        }
    }

    public class Light : Behaviour
    {
        public float spotAngle = 30f;
        public float intensity = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class AnimationClip : Object
    {
        public float length;

        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>
    /// Holds parameters by name or id and the clips the host gives it; it plays nothing.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [System.NonSerialized] Dictionary<int, float> values = new Dictionary<int, float>();
        [System.NonSerialized] bool evaluated;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char ch in name) hash = (hash ^ ch) * 16777619;
                return hash == 0 ? 1 : hash;
            }
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { values[id] = value ? 1 : 0; }
        public void SetFloat(string name, float value) { values[StringToHash(name)] = value; }
        public bool GetBool(string name) { return GetFloat(name) != 0; }
        public bool GetBool(int id) { return values.TryGetValue(id, out float v) && v != 0; }
        public float GetFloat(string name) { return values.TryGetValue(StringToHash(name), out float v) ? v : 0; }

        /// <summary>
        /// Evaluates the animator now. Until its first evaluation (this, or the end of a frame that it
        /// is active in) it is in no clip, so GetCurrentAnimatorClipInfo returns an empty array.
        /// </summary>
        public void Update(float deltaTime) { evaluated = true; }

        internal override void EngineTick(float scaledDelta, float realDelta) { evaluated = true; }

        /// <summary>
        /// Returns every clip the host added, in list order, rather than only the clips of the
        /// current state as Unity does.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var infos = new AnimatorClipInfo[evaluated ? clips.Count : 0];
            for (int i = 0; i < infos.Length; i++) infos[i].clip = clips[i];
            return infos;
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>
    /// Plays from Play until Stop or Pause; a non-looping source with a clip ends after the clip.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float playTime;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; playTime = 0; }
        public void Stop() { playing = false; playTime = 0; }
        public void Pause() { playing = false; }

        internal override void EngineTick(float scaledDelta, float realDelta)
        {
            if (!playing || loop || clip == null) return;
            // Counts unscaled time and ignores pitch, so a clip ends after its length at any
            // pitch, unlike Unity.
            playTime += realDelta;
            if (playTime >= clip.length) Stop();
        }
    }

    /// <summary>
    /// Plays from its object's Awake when playOnAwake; a non-looping system ends after its duration.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool loop = true;
        public bool playOnAwake = true;
        public float duration = 5f;
        internal int maxParticles = 1000;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float time;

        public bool isPlaying { get { return playing; } }
        public MainModule main { get { return new MainModule(this); } }

        public void Play() { playing = true; time = 0; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Follows the playing flag only, so it goes false at once on Stop, unlike Unity, where it
        /// stays true while emitted particles remain.
        /// </summary>
        public bool IsAlive() { return playing; }

        internal override void EngineAwake() { if (playOnAwake) Play(); }

        internal override void EngineTick(float scaledDelta, float realDelta)
        {
            if (!playing || loop) return;
            time += scaledDelta;
            if (time >= duration) playing = false;
        }

        /// <summary>
        /// A copy that still writes through to its particle system.
        /// </summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            Physics.ignored.Add(Physics.Key(collider1, collider2));
        }
    }

    public enum KeyCode { O, M, Keypad0, Keypad1, Keypad2 }

    public static class Screen
    {
        /// <summary>
        /// Always reports 800 by 600, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        /// <summary>
        /// Host side: script exceptions logged since the last reset.
        /// </summary>
        public static int ExceptionCount { get; internal set; }

        public static void Log(object message) { System.Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }

        public static void LogException(System.Exception exception)
        {
            ExceptionCount++;
            System.Console.Out.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Host side: set by Quit; the host ends its run.
        /// </summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit() { quitRequested = true; }
    }

    public class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : System.Attribute { }
    public class TooltipAttribute : System.Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : System.Attribute { public RangeAttribute(float min, float max) { } }

    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
