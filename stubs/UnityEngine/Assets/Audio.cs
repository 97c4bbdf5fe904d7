// Stand-in for the Unity engine: AudioClip (a float sample buffer), AudioSource (plays on the stand-in clock) and Microphone (none here).
using System;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] m_Data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? samples / (float)frequency : 0f;

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { m_Name = name, samples = lengthSamples, channels = Math.Max(1, channels), frequency = frequency };

        float[] Data => m_Data ??= new float[samples * channels];

        // offsetSamples counts sample frames; the buffer interleaves channels.
        public bool SetData(float[] data, int offsetSamples)
        {
            var d = Data;
            if (d.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) d[(offsetSamples * channels + i) % d.Length] = data[i];
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            var d = Data;
            if (d.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) data[i] = d[(offsetSamples * channels + i) % d.Length];
            return true;
        }
    }

    // Playing lasts the clip's length in unscaled time (audio ignores Time.timeScale), or until Stop; a looping source plays on.
    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        double m_Start;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying => m_Playing && clip != null && isActiveAndEnabled && (loop || Engine.s_UnscaledTime - m_Start < clip.length);

        public void Play() { m_Playing = true; m_Start = Engine.s_UnscaledTime; }
        public void Stop() => m_Playing = false;

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();
    }

    public static class Microphone
    {
        public static string[] devices => Array.Empty<string>();
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            Debug.LogWarning("Microphone.Start: this machine has no microphone (stand-in); no recording.");
            return null;
        }
        public static void End(string deviceName) { }
        public static bool IsRecording(string deviceName) => false;
        public static int GetPosition(string deviceName) => 0;
    }
}
