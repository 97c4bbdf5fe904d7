// Stand-in for the Unity engine: AudioClip (a float sample buffer), AudioSource (plays on the stand-in clock) and Microphone (one
// stand-in device that records silence on the stand-in clock).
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
        /// <summary>
        /// Unlike Unity, which keeps AudioSource.volume between 0 and 1, this stub stores any value
        /// set.
        /// </summary>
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
        const string Device = "Stand-in microphone";
        static AudioClip s_Clip;
        static bool s_Loop;
        static double s_Start;

        public static string[] devices => new[] { Device };
        /// <summary>
        /// Every Microphone member here ignores deviceName and serves one fixed device; Unity uses
        /// the named device, or the default one when the name is null.
        /// </summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            s_Clip = AudioClip.Create(Device, lengthSec * frequency, 1, frequency, false);
            s_Loop = loop;
            s_Start = Engine.s_UnscaledTime;
            return s_Clip;
        }
        public static void End(string deviceName) => s_Clip = null;
        public static bool IsRecording(string deviceName) => s_Clip != null && (s_Loop || Recorded < s_Clip.samples);
        public static int GetPosition(string deviceName) =>
            s_Clip == null ? 0 : s_Loop ? (int)(Recorded % s_Clip.samples) : (int)System.Math.Min(Recorded, s_Clip.samples);
        static long Recorded => (long)((Engine.s_UnscaledTime - s_Start) * s_Clip.frequency);
    }
}
