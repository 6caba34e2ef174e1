// Stand-in for the Unity engine: audio, camera, lights, rendering state and UI. Nothing renders or sounds; these hold state.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A silent clip with a name and a length.</summary>
    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays from Play until Stop or until its clip's length has passed, in unscaled time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true, mute;
        public float pitch = 1;
        float level = 1;
        double end = -1, left;
        bool paused;

        public float volume { get => level; set => level = Mathf.Clamp01(value); }
        public bool isPlaying => !paused && Host.RealTime < end;

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy || clip == null) return;
            paused = false;
            end = Host.RealTime + clip.length;
            Host.Show("sound " + gameObject.name);
        }

        public void Stop()
        {
            end = -1;
            paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            left = end - Host.RealTime;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            end = Host.RealTime + left;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => Host.Components<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera"));
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class MeshRenderer : Behaviour { }

    public class Material : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    /// <summary>Its label is a Text among its children; the host calls the handler it would call.</summary>
    public class Button : Behaviour { }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Behaviour
    {
        public float weight;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
