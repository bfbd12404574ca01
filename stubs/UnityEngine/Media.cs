// Stand-in for the Unity engine (Texture2D, Sprite, Font, AudioClip, AudioSource, Animator): plain data, no drawing or sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored and only the texture is kept, whereas Unity's sprite
        /// keeps them as its rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Font : Object { }

    public enum FontStyle { Normal, Italic }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Keeps what it would play and for how long in game time; makes no sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] float playingUntil = -1f;
        [NonSerialized] bool looping;

        float Until(AudioClip c) => Time.time + c.length / Math.Max(Math.Abs(pitch), 0.01f);
        public void Play()
        {
            if (clip == null) return;
            playingUntil = Until(clip);
            looping = loop;
        }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) playingUntil = Math.Max(playingUntil, Until(clip));
        }
        public bool isPlaying => enabled && gameObject.activeInHierarchy && (looping || Time.time < playingUntil);
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Keeps its parameters (a trigger stays set, as no transition consumes it); plays nothing.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        [NonSerialized] Dictionary<string, object> parameters;
        Dictionary<string, object> P => parameters ??= new Dictionary<string, object>();

        public void SetBool(string name, bool value) => P[name] = value;
        public bool GetBool(string name) => P.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => P[name] = value;
        public void SetTrigger(string name) => P[name] = true;
    }
}
