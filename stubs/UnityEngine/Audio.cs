// Stand-in for the Unity engine: sound. Nothing is heard; sources and mixers keep what they are told.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public sealed class AudioSettings
    {
        public static double dspTime => Time.unscaledTimeD;
    }

    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;
        public int timeSamples { get; set; }
        public AudioClip clip { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>The clip of the last PlayOneShot, for the host to read.</summary>
        public AudioClip lastOneShot { get; private set; }

        public void Play() => isPlaying = true;
        public void PlayScheduled(double time) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters;

        /// <summary>A mixer with these exposed parameters, each at 0.</summary>
        public AudioMixer(params string[] exposedParameters) => parameters = exposedParameters.ToDictionary(p => p, p => 0f);

        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name)) return false;
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
