/*
 * Scene references the stimulus view switches on by resource type: a text label, a raw image sized
 * by aspect ratio, an audio clip player, and a media player with its display for video.
 */
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleStimulusResponse.Task.Stimulus
{
    public class SimpleStimulusResponseTaskStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public TMP_Text label;
        public RawImage image;
        public RALNOFEN.Audio.RALNOFENClipPlayer ralnofenClipPlayer;
        public RenderHeads.Media.AVProVideo.MediaPlayer mediaPlayer;
        public RenderHeads.Media.AVProVideo.DisplayUGUI displayUGUI;
    }
}
