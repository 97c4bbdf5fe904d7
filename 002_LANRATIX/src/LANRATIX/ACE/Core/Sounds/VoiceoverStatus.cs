/*
 * Tracks a voiceover through three states: not started, playing, finished.
 */
using UnityEngine;

namespace LANRATIX.ACE.Core.Sounds
{
    public enum VoiceoverStatus
    {
        NotStarted,
        Playing,
        Finished
    }
}
