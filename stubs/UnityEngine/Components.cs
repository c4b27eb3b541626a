// Stand-in for the Unity engine's built-in components and assets (Camera, Animator, ParticleSystem,
// renderers, sprites, audio, physics): state only, no rendering, sound or simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public float depth;

        public Camera() { Host.cameras.Add(this); }

        public static Camera main
        {
            get { return Host.cameras.FirstOrDefault(c => !c.destroyed && c.isActiveAndEnabled && c.tag == "MainCamera"); }
        }

        /// <summary>
        /// Assumes an orthographic, unrotated camera, whereas Unity uses the camera's real
        /// projection and rotation; the screen centre (540, 960) maps to the camera position.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public bool IsName(string name) { return state == name; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = string.Empty;
        double playedAt;
        public string lastTrigger { get; private set; }
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetTrigger(string name) { lastTrigger = name; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void Play(string stateName) { state = stateName; playedAt = Time.now; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // normalizedTime here is seconds since Play, not a fraction of the state's length as
            // in Unity, and triggers never change the state.
            return new AnimatorStateInfo { state = state, normalizedTime = (float)(Time.now - playedAt) };
        }
    }

    public class Gradient { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public uint randomSeed;
        public int emitted;
        internal MinMaxGradient lifetimeColor;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { emitted += count; }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule { system = this }; } }

        public struct MinMaxGradient
        {
            public Gradient gradient;
            public static implicit operator MinMaxGradient(Gradient g) { return new MinMaxGradient { gradient = g }; }
        }

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public MinMaxGradient color { get { return system.lifetimeColor; } set { system.lifetimeColor = value; } }
        }
    }

    public class Sprite : Object { }
    public class Material : Object { }

    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum TextAnchor { MiddleCenter = 4 }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f, pitch = 1f;
        bool playing, paused;
        double startedAt;

        public bool isPlaying
        {
            get { return playing && !paused && (loop || clip == null || Time.now < startedAt + clip.length / Math.Max(pitch, 0.01f)); }
        }

        public void Play() { playing = true; paused = false; startedAt = Time.now; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        /// <summary>
        /// Adds the vector straight to velocity, unlike Unity, which scales a force by mass and the
        /// physics step.
        /// </summary>
        public void AddForce(float x, float y, float z) { velocity += new Vector3(x, y, z); }
        public void AddTorque(float x, float y, float z) { angularVelocity += new Vector3(x, y, z); }
    }

    /// <summary>A box of <c>size</c> around its transform's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
        public Collider() { Host.colliders.Add(this); }
    }

    public class BoxCollider : Collider { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "Ignore Raycast", 2 }, { "UI", 5 } };

        public static int NameToLayer(string name)
        {
            // Unity returns -1 for an unknown name; this stub instead assigns new layers from 8 up
            // (8 + 3 - 3 = 8 for the first).
            if (!layers.TryGetValue(name, out int layer)) layers[name] = layer = 8 + layers.Count - 3;
            return layer;
        }
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active box collider on a masked layer along a ray cast in +z.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (var c in Host.colliders)
            {
                if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 p = c.transform.position, half = c.size * 0.5f;
                if (Math.Abs(ray.origin.x - p.x) > half.x || Math.Abs(ray.origin.y - p.y) > half.y) continue;
                // A ray starting inside a box hits it at distance 0 here; Unity's Raycast does not
                // report a collider that the ray starts inside.
                float distance = Math.Max(0f, p.z - half.z - ray.origin.z);
                if (p.z + half.z < ray.origin.z || distance > maxDistance || (found && distance >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { collider = c, distance = distance };
                found = true;
            }
            return found;
        }
    }
}
