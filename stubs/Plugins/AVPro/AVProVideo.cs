// Stand-in for the RenderHeads AVPro Video plug-in: a media player that keeps what it was asked to open and play (no decoding).
using UnityEngine;
using UnityEngine.UI;

namespace RenderHeads.Media.AVProVideo
{
    public enum MediaPathType { RelativeToStreamingAssetsFolder }

    public class MediaPath
    {
        internal readonly string path;
        internal readonly MediaPathType pathType;

        public MediaPath(string path, MediaPathType pathType) { this.path = path; this.pathType = pathType; }
    }

    public class MediaPlayer : MonoBehaviour
    {
        internal MediaPath media;
        internal bool playing;

        public bool OpenMedia(MediaPath path, bool autoPlay = true)
        {
            media = path;
            playing = autoPlay;
            return true;
        }

        public void Play() => playing = media != null;
        public void Stop() => playing = false;
    }

    public class DisplayUGUI : MaskableGraphic
    {
        public void SetNativeSize() { }
    }
}
