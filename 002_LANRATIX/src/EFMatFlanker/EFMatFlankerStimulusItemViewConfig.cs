/*
 * Per-item config holding the sprite that a stimulus item view shows when it is presented.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerStimulusItemViewConfig : ITaskViewConfig
    {
        public Sprite sprite;
    }
}
