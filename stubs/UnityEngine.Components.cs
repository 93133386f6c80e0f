// Stand-in for Unity's built-in components (physics 2D, rendering, camera, animation, audio):
// state only, no simulation, rendering or sound. Contacts come from Host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        internal bool Overlaps(Vector2 point, float radius)
        {
            Vector2 centre = (Vector2)transform.position + offset;
            float dx = Math.Max(Math.Abs(point.x - centre.x) - size.x / 2f, 0f);
            float dy = Math.Max(Math.Abs(point.y - centre.y) - size.y / 2f, 0f);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    /// <summary>Queries test the boxes of active, enabled BoxCollider2Ds; nothing is simulated.</summary>
    public static class Physics2D
    {
        static BoxCollider2D First(Vector2 point, float radius, int layerMask)
        {
            // Only BoxCollider2D shapes are tested. Unity's 2D queries test every Collider2D
            // shape.
            return Object.FindObjectsOfType<BoxCollider2D>()
                .FirstOrDefault(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(point, radius));
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { return First(point, radius, layerMask); }

        public static Collider2D OverlapPoint(Vector2 point) { return First(point, 0f, ~0); }

        /// <summary>A ray along the view hits what lies under its origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            // Direction and distance are ignored, so only a box containing the origin is hit.
            // Unity casts along the direction up to the given distance.
            return new RaycastHit2D { collider = First(origin, 0f, ~0) };
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Sprite : Object
    {
        internal Sprite() { }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 0.5f) * 2f * orthographicSize * aspect,
                centre.y + (position.y - 0.5f) * 2f * orthographicSize, centre.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(position);
            return new Ray(new Vector3(origin.x, origin.y, transform.position.z), new Vector3(0f, 0f, 1f));
        }
    }

    /// <summary>Records the bools and triggers set on it.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { bool value; return parameters.TryGetValue(name, out value) && value; }
    }

    public class AnimationClip : Object
    {
        internal float clipLength = 1f;

        public float length { get { return clipLength; } }
    }

    /// <summary>Plays for its clip's length.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        float endsAt = -1f;

        public bool isPlaying { get { return Time.time < endsAt; } }

        /// <summary>
        /// This returns true and plays for one second even when no clip is set. Unity returns false
        /// when there is nothing to play.
        /// </summary>
        public bool Play()
        {
            endsAt = Time.time + (clip != null ? clip.length : 1f);
            return true;
        }
    }

    /// <summary>Plays for its duration from creation.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        readonly float startedAt = Time.time;

        /// <summary>
        /// Playback counts from construction and ends after one duration. There is no Play, Stop or
        /// looping as in Unity's particle system.
        /// </summary>
        public bool isPlaying { get { return Time.time < startedAt + duration; } }
    }

    public class AudioClip : Object
    {
        internal float clipLength;
        internal int clipFrequency;

        internal AudioClip() { }

        public float length { get { return clipLength; } }
        public int frequency { get { return clipFrequency; } }
        public int samples { get { return (int)(clipLength * clipFrequency); } }
    }

    /// <summary>Keeps the play state and position of its clip; no sound.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip current;
        bool paused;

        public bool loop;
        public float volume = 1f;
        public int timeSamples;
        public bool isPlaying { get; private set; }

        public AudioClip clip
        {
            get { return current; }
            set
            {
                if (value == current) return;
                current = value;
                timeSamples = 0;
                isPlaying = false;
                paused = false;
            }
        }

        public void Play()
        {
            if (current == null) return;
            isPlaying = true;
            paused = false;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            if (paused) isPlaying = true;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
            timeSamples = 0;
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying) return;
            timeSamples += (int)(seconds * current.frequency);
            if (timeSamples < current.samples) return;
            if (loop) timeSamples -= current.samples;
            else Stop();
        }
    }
}
