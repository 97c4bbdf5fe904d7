/*
 * Serializable clip settings: a base key, flags for side-specific, dominant and touch variants,
 * and a float delay.
 */
using System;
using UnityEngine;

namespace LANRATIX.ACE.Core.Sounds
{
    [Serializable]
    public struct AudioClipConfig
    {
        [Tooltip("Audio clip base name. Ignore Left/Right sufix. Ignore Touch sufix. ie: fileName: descriptionPractice_left_touch, key: descriptionPractice")]
        public string Key;
        public bool hasSideVersion;
        public bool withDominant;
        public bool hasSideVersionInTouch;
        public float delay;
    }
}
