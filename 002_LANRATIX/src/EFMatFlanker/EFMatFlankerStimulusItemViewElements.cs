/*
 * Scene references for one stimulus item: the container that is toggled for visibility and the
 * image that receives the sprite.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFlanker
{
    public class EFMatFlankerStimulusItemViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Image image;
    }
}
