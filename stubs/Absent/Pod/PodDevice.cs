// Stands for the absent Pod audio device and its driver: no device is attached to this machine, so the stand-in keeps
// the state that the program sends to it (mute, gains, oscillator) in memory and answers at once. Nothing sounds.
using System.Collections.Generic;
using System.Threading.Tasks;
using RALNOFEN.Audio;

namespace Stimuli.Pod
{
    public enum OscillatorFilterType
    {
        Puretone
    }

    // What the Pod's oscillator plays: a frequency, a duration, a level and an attenuation (dB) and filter per ear
    public class OscillatorPresentation
    {
        public double Frequency { get; private set; }
        public int DurationMS { get; private set; }
        public int LeftLevelSPL { get; private set; }
        public int RightLevelSPL { get; private set; }
        public OscillatorFilterType LeftFilter { get; private set; }
        public OscillatorFilterType RightFilter { get; private set; }
        public double LeftAttenuation { get; private set; }
        public double RightAttenuation { get; private set; }

        public class Builder
        {
            private readonly OscillatorPresentation presentation = new OscillatorPresentation();

            public Builder(double frequency)
            {
                presentation.Frequency = frequency;
            }

            public Builder DurationMS(int durationMS)
            {
                presentation.DurationMS = durationMS;
                return this;
            }

            public Builder LevelSPL(AudioChannel channel, int levelSPL)
            {
                if (channel != AudioChannel.Right)
                {
                    presentation.LeftLevelSPL = levelSPL;
                }
                if (channel != AudioChannel.Left)
                {
                    presentation.RightLevelSPL = levelSPL;
                }
                return this;
            }

            public Builder LeftFilterType(OscillatorFilterType filterType)
            {
                presentation.LeftFilter = filterType;
                return this;
            }

            public Builder RightFilterType(OscillatorFilterType filterType)
            {
                presentation.RightFilter = filterType;
                return this;
            }

            public Builder Attenuation(AudioChannel channel, double attenuation)
            {
                if (channel != AudioChannel.Right)
                {
                    presentation.LeftAttenuation = attenuation;
                }
                if (channel != AudioChannel.Left)
                {
                    presentation.RightAttenuation = attenuation;
                }
                return this;
            }

            public OscillatorPresentation Build()
            {
                return presentation;
            }
        }
    }

    // The state of the Pod's output stream; attenuations in tenths of a dB
    public class PodStreamState
    {
        public int LeftAttenuation { get; internal set; }
        public int RightAttenuation { get; internal set; }
        public bool LeftMuted { get; internal set; }
        public bool RightMuted { get; internal set; }
        public int LeftGain { get; internal set; }
        public int RightGain { get; internal set; }
        public int LeftPreAmpGain { get; internal set; }
        public int RightPreAmpGain { get; internal set; }
        public double Frequency { get; internal set; }
        public OscillatorPresentation Oscillator { get; internal set; }
    }

    // Changes to the Pod's state that are sent together
    public class PodStateBatchUpdater
    {
        private readonly List<System.Action<PodStreamState>> changes = new List<System.Action<PodStreamState>>();

        internal void Add(System.Action<PodStreamState> change)
        {
            changes.Add(change);
        }

        // With wait, the task ends once the device has applied the changes; here it applies them at once
        public Task Send(bool wait = false)
        {
            foreach (var change in changes)
            {
                change(PodManager.PodStream());
            }
            changes.Clear();
            return Task.CompletedTask;
        }
    }

    public static partial class PodManager
    {
        private static readonly PodStreamState streamState = new PodStreamState();

        public static PodStreamState PodStream()
        {
            return streamState;
        }

        public static Task SetMuteStateAsync(AudioChannel channel, bool muted)
        {
            ForChannel(channel, () => streamState.LeftMuted = muted, () => streamState.RightMuted = muted);
            return Task.CompletedTask;
        }

        public static PodStateBatchUpdater CreateBatchUpdater()
        {
            return new PodStateBatchUpdater();
        }

        public static void SetGain(PodStateBatchUpdater updater, AudioChannel channel, int gain)
        {
            updater.Add(state => ForChannel(channel, () => state.LeftGain = gain, () => state.RightGain = gain));
        }

        public static void SetPreAmpGain(PodStateBatchUpdater updater, AudioChannel channel, int gain)
        {
            updater.Add(state => ForChannel(channel, () => state.LeftPreAmpGain = gain, () => state.RightPreAmpGain = gain));
        }

        public static void SetFrequency(PodStateBatchUpdater updater, int frequency)
        {
            updater.Add(state => state.Frequency = frequency);
        }

        public static void SetPodOscillatorFeaturesFromPresentation(PodStateBatchUpdater updater, OscillatorPresentation presentation)
        {
            updater.Add(state =>
            {
                state.Oscillator = presentation;
                state.Frequency = presentation.Frequency;
                state.LeftAttenuation = (int)System.Math.Round(10 * presentation.LeftAttenuation);
                state.RightAttenuation = (int)System.Math.Round(10 * presentation.RightAttenuation);
            });
        }

        private static void ForChannel(AudioChannel channel, System.Action left, System.Action right)
        {
            if (channel != AudioChannel.Right)
            {
                left();
            }
            if (channel != AudioChannel.Left)
            {
                right();
            }
        }
    }
}
