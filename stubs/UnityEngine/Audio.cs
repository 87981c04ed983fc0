// A stand-in for the Unity engine: placeholder clips, audio sources that play nothing but keep
// time, and the mixer. One-shots and PlayClipAtPoint are logged.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        float started;

        /// <summary>
        /// Until the clip's length has passed in real time, unless it loops.
        /// </summary>
        public bool isPlaying
        {
            get { return playing && clip && (loop || Time.realtimeSinceStartup - started < clip.length); }
        }

        public void Play()
        {
            playing = true;
            started = Time.realtimeSinceStartup;
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip) { PlayClipAtPoint(clip, transform.position); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip) Engine.Log.Add("sound " + clip.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
