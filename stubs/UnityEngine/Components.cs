// Stand-in for Unity's built-in components the scripts use: Camera, Rigidbody, colliders, audio
// and CanvasRenderer. The host moves rigidbodies, raises overlap events and plays clips.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }

    /// <summary>
    /// Perspective from the object's world position looking along +z, on a 1280x720 screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public const float Width = 1280, Height = 720;

        public float fieldOfView = 60;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = Color.black;

        // Half the view's height at one unit of depth.
        float HalfHeight { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float h = HalfHeight * d.z, w = h * Width / Height;
            return new Vector3(0.5f + d.x / (2 * w), 0.5f + d.y / (2 * h), d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight * position.z, w = h * Width / Height;
            return transform.position + new Vector3((position.x - 0.5f) * 2 * w, (position.y - 0.5f) * 2 * h, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Width, v.y * Height, v.z);
        }
    }

    /// <summary>
    /// Moves its transform by velocity each physics step.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// A blank clip of lengthSamples / frequency seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// A clip that does not loop stops once its length has played.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        [SerializeField] float mVolume = 1;
        internal float mTime;

        public float volume { get { return mVolume; } set { mVolume = Mathf.Clamp01(value); } }
        public bool isPlaying { get; private set; }

        void Awake()
        {
            if (playOnAwake && clip != null)
                Play();
        }

        public void Play()
        {
            mTime = 0;
            isPlaying = true;
        }

        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }

        internal void Advance(float step)
        {
            mTime += step;
            if (isPlaying && !loop && (clip == null || mTime >= clip.length))
                isPlaying = false;
        }
    }

    public class AudioListener : Behaviour { }

    public class CanvasRenderer : Component { }
}
