// Stand-in for the Unity engine's components (UnityEngine). There is no renderer and no sound
// device here: renderers, texts, particles and trails only hold what the scripts give them, and
// AudioSource.PlayOneShot writes the clip's name as a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float nearClipPlane = 0.3f;
        public float fieldOfView = 60;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                GameObject[] cameras = GameObject.FindGameObjectsWithTag("MainCamera");
                return cameras.Length > 0 ? cameras[0].GetComponent<Camera>() : null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = 2 * position.z * (float)Math.Tan(fieldOfView * Math.PI / 360);
            float width = height * Screen.width / Screen.height;
            Vector3 local = new Vector3((position.x / Screen.width - 0.5f) * width, (position.y / Screen.height - 0.5f) * height, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    /// <summary>Marks the body whose contacts call OnCollisionEnter; the scripts move it themselves.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        internal HashSet<GameObject> contacts = new HashSet<GameObject>();
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class BoxCollider : Component
    {
        public bool isTrigger;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = new Color(1, 1, 1);

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material(Shader.Find("Standard"));

        internal override Component CopyFor(GameObject owner)
        {
            Renderer copy = (Renderer)base.CopyFor(owner);
            copy.material = new Material(material.shader) { color = material.color };
            return copy;
        }
    }

    public class TrailRenderer : Renderer
    {
        public Gradient colorGradient = new Gradient();
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        bool colorOverLifetimeEnabled;
        Gradient colorOverLifetimeColor = new Gradient();

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        /// <summary>A view on the system, as Unity's modules are: what is set on it is set on the system.</summary>
        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem system;

            internal ColorOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.colorOverLifetimeEnabled; }
                set { system.colorOverLifetimeEnabled = value; }
            }

            public Gradient color
            {
                get { return system.colorOverLifetimeColor; }
                set { system.colorOverLifetimeColor = value; }
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        /// <summary>
        /// Here volumeScale and volume are ignored and nothing is heard, unlike Unity, which plays
        /// the clip scaled by both.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }
}
