using UnityEngine;

namespace RALNOFEN.Audio
{
    // Plays an IBGCStream: each frame it reads the samples that the frame's time covers, and stops at the stream's end
    public class RALNOFENClipPlayer : MonoBehaviour
    {
        private IBGCStream stream;
        private float[] buffer = new float[0];
        private double pendingSamples;

        public bool IsPlaying => stream != null;

        public void PlayStream(IBGCStream stream, bool resetStream = true)
        {
            if (resetStream)
            {
                stream.Reset();
            }
            this.stream = stream;
            pendingSamples = 0.0;
        }

        public void Stop()
        {
            stream = null;
        }

        // Stops and lets go of the stream and of the read buffer
        public void Clear()
        {
            Stop();
            buffer = new float[0];
        }

        private void Update()
        {
            if (stream == null)
            {
                return;
            }

            pendingSamples += Time.deltaTime * stream.SamplingRate * stream.Channels;
            int count = (int)pendingSamples;
            pendingSamples -= count;
            if (count == 0)
            {
                return;
            }
            if (buffer.Length < count)
            {
                buffer = new float[count];
            }
            if (stream.Read(buffer, 0, count) < count)
            {
                stream = null;
            }
        }
    }
}
