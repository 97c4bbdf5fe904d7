/*
 * Stimulus item variant that carries a GameObject instead of a sprite.
 */
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiStimulusSetItemGameObject : IEFMatCorsiStimulusSetItem
    {
        public GameObject gameObject;
    }
}
