// Stands for the PART stimulus renderer: the audio DSP that renders an assessment's stimulus collection into the
// sounds of a trial's intervals, plots them and saves them. Here each interval is one second of stereo silence, ready
// at once; its plot is a blank placeholder and it is saved as a 16-bit PCM WAVE file.
using System;
using System.IO;
using System.Linq;
using System.Text;
using RALNOFEN.Audio.Synthesis;
using UnityEngine;

namespace RALNOFEN.Audio
{
    public class StimulusCollectionRenderer
    {
        private const int IntervalChannelSamples = 44100;

        private IBGCStream[] clips = new IBGCStream[0];

        // An error met while rendering, shown and cleared by the caller; rendering silence meets none
        public string errorReport;

        // One sound per interval; each entry tells whether that interval holds the target (true) or a standard
        public void BuildSet(bool[] intervals)
        {
            clips = intervals.Select(_ => (IBGCStream)new SilenceStream(2, IntervalChannelSamples)).ToArray();
        }

        public bool SoundReady(int interval)
        {
            return interval >= 0 && interval < clips.Length;
        }

        public IBGCStream GetClip(int interval)
        {
            return clips[interval];
        }

        public StimulusPlot GenerateGraphic(int interval, PlotType plotType, AudioChannel channel)
        {
            return new StimulusPlot($"{plotType.ToDisplayName()} of interval {interval + 1} ({channel})");
        }

        public void Save(int interval, string filePath)
        {
            IBGCStream clip = clips[interval];
            var samples = new float[clip.ChannelSamples * clip.Channels];
            clip.Reset();
            int count = clip.Read(samples, 0, samples.Length);
            clip.Reset();

            using (var writer = new BinaryWriter(File.Create(filePath)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + count * 2);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)clip.Channels);
                writer.Write((int)clip.SamplingRate);
                writer.Write((int)clip.SamplingRate * clip.Channels * 2);
                writer.Write((short)(clip.Channels * 2));
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(count * 2);
                for (int i = 0; i < count; i++)
                {
                    writer.Write((short)(Math.Max(-1f, Math.Min(1f, samples[i])) * short.MaxValue));
                }
            }
        }
    }

    // A plot of an interval's sound: a blank placeholder object, named for the plot, in the widget area
    public class StimulusPlot
    {
        private readonly string title;

        public StimulusPlot(string title)
        {
            this.title = title;
        }

        public void PopulateWidget(GameObject widgetArea)
        {
            new GameObject(title).transform.SetParent(widgetArea.transform, false);
        }
    }
}
