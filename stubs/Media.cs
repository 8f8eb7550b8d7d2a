// Stand-in for the engine's sound, camera, canvas and renderers (UnityEngine): a sound "plays" by
// printing its clip's name; renderers are placeholder unit boxes; materials only keep colours.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float pitch = 1;
        bool playing;
        float startTime;

        /// <summary>
        /// Pitch is stored but does not change how long isPlaying stays true, unlike Unity, where
        /// pitch changes the playback speed.
        /// </summary>
        public bool isPlaying => playing && (loop || clip == null || Time.time - startTime < clip.length);

        public void Play()
        {
            playing = true;
            startTime = Time.time;
            if (!mute)
            {
                Engine.Out.WriteLine("sound: " + (clip == null ? "none" : clip.name));
            }
        }

        public void Stop() => playing = false;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>A plain perspective projection onto a 1280x720 screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = Mathf.Max(local.z, 0.01f);
            float focal = 360 / (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(640 + local.x / depth * focal, 360 + local.y / depth * focal, local.z);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string property, Color color) => colors[property] = color;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];

        /// <summary>The placeholder art is a unit box at the object's transform.</summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class ParticleRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }
}
