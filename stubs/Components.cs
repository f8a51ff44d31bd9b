// Stand-in for Unity's audio, physics, rendering, legacy text and navigation components. Audio
// records what starts playing, in place of the speakers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Each sound that starts playing, as "object: clip".</summary>
        public static readonly List<string> Started = new List<string>();

        public AudioClip clip;
        public bool Paused { get; private set; }

        public void Play()
        {
            Paused = false;
            if (clip != null) Started.Add(name + ": " + clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Started.Add(name + ": " + clip.name);
        }

        public void Pause() => Paused = true;
        public void UnPause() => Paused = false;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    /// <summary>Moves by its velocity each frame unless kinematic, falling with gravity.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity;
        private Vector3 velocity;

        /// <summary>A force over one physics step of 0.02 s, on a mass of 1.</summary>
        public void AddForce(Vector3 force) => velocity += force * 0.02f;

        internal override void Tick(float deltaTime)
        {
            if (isKinematic) return;
            if (useGravity) velocity.y -= 9.81f * deltaTime;
            transform.position += velocity * deltaTime;
        }
    }

    public class Material : Object { }

    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public enum TextAnchor { MiddleCenter }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color32 color;
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination each frame until within the stopping distance.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        private Vector3? destination;
        private bool stopped;

        /// <summary>0 with no destination.</summary>
        public float remainingDistance => destination == null ? 0f : Vector3.Distance(transform.position, destination.Value);

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public void ResetPath() => destination = null;
        public void Stop() => stopped = true;

        internal override void Tick(float deltaTime)
        {
            float left = remainingDistance;
            if (destination == null || stopped || left <= stoppingDistance) return;
            transform.position += (destination.Value - transform.position) * (Math.Min(speed * deltaTime, left) / left);
        }
    }
}
