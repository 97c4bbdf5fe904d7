/*
 * Per-item display data built by the presenter, which sets the sprite and color.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseItemViewConfig : ITaskViewConfig
    {
        public Sprite sprite;
        public Color color;
        public EFMatCorsiDistractorTimingConfig ruleSwitchTimingConfig;
    }

}
