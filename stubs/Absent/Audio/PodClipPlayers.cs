// Stands for the absent clip players of the audio engine that play through the Pod device: PodAwareClipPlayer (a clip
// player that would route its stream to the Pod when one is attached; here it plays as RALNOFENClipPlayer does) and
// ContinuousClipPlayer (the player of the background stream; none plays in this program, so there is nothing to stop).
namespace RALNOFEN.Audio
{
    public class PodAwareClipPlayer : RALNOFENClipPlayer
    {
        // fadeOut: the device fades the stream out; here there is no sound to fade
        public void Stop(bool fadeOut)
        {
            Stop();
        }
    }

    public static class ContinuousClipPlayer
    {
        public static void Stop()
        {
        }

        public static void Clear()
        {
        }
    }
}
