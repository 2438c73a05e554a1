// Stand-in for Unity's built-in components and device facts (Camera, AudioSource, Animator,
// Rigidbody, Collider, Light, Renderer, WebCamTexture, Screen, SystemInfo, Application, ...): only the
// members the game calls. There is no renderer, sound card or camera: each keeps the state a player
// would see or hear, and the host's `set` changes what a device or user would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public readonly float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time, spatialBlend;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; time = 0f; }

        // Sound goes on in real time at its pitch, also while the game is paused.
        void Update()
        {
            if (!isPlaying) return;
            time += Engine.FrameTime * pitch;
            if (time < clip.length) return;
            if (loop) time -= clip.length; else Stop();
        }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<int, bool> values = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            // Ids come from this simple string hash, so they do not match the values Unity's
            // Animator.StringToHash returns. Ids can only be compared with each other when they
            // all come from this method.
            int hash = name.Aggregate(17, (h, ch) => unchecked(h * 31 + ch));
            names[hash] = name;
            return hash;
        }
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => values[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => values.TryGetValue(id, out bool v) && v;
        /// <summary>
        /// A trigger here stays set until ResetTrigger clears it, while Unity's Animator clears a
        /// trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public void SetTrigger(int id) => SetBool(id, true);
        public void ResetTrigger(string name) => SetBool(name, false);
        public void ResetTrigger(int id) => SetBool(id, false);
        /// <summary>The parameters now set, by name (what `get PATH Animator.parameters` prints).</summary>
        public string parameters => string.Join(",", values.Where(p => p.Value).Select(p => names[p.Key]).OrderBy(n => n));
    }

    public class Collider : Component { }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collision(Collider collider, GameObject gameObject) { this.collider = collider; this.gameObject = gameObject; }
    }

    public static class Physics
    {
        public static void IgnoreCollision(Collider collider1, Collider collider2) => Engine.ignored.Add((collider1, collider2));
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1f;
        public void AddRelativeForce(Vector3 force)
        {
            if (!isKinematic) velocity += transform.rotation * force / mass * Time.fixedDeltaTime;
        }
        void FixedUpdate()
        {
            // The body moves once per frame by velocity times deltaTime, with no gravity, drag or
            // collision response, unlike a Unity Rigidbody.
            if (!isKinematic) transform.position += velocity * Time.deltaTime;
        }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f;
        public bool orthographic;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float halfHeight = p.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return transform.position + transform.right * ((p.x * 2f - 1f) * halfWidth)
                + transform.up * ((p.y * 2f - 1f) * halfHeight) + transform.forward * p.z;
        }
    }

    public class Light : Behaviour
    {
        public float shadowStrength = 1f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>Whether a camera sees it; the host sets it, as the renderer would.</summary>
        public bool isVisible;
    }

    public class MeshRenderer : Renderer { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public struct WebCamDevice
    {
        public string name;
        public bool isFrontFacing;
    }

    public class WebCamTexture : Texture
    {
        /// <summary>The stand-in device's cameras: one back camera.</summary>
        public static WebCamDevice[] devices = { new WebCamDevice { name = "Back Camera" } };
        public int width, height, videoRotationAngle;
        public bool videoVerticallyMirrored, isPlaying;
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            name = deviceName;
            width = requestedWidth;
            height = requestedHeight;
        }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static float dpi = 401f;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "stand-in device";
        public static string deviceName => Environment.MachineName;
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// This is always LinuxPlayer, whatever the host runs on, while Unity reports the platform
        /// the player is actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "FriendlyLayer" };
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }
}
