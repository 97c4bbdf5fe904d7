/*
 * Scene references for the response view: the two item element sets, and the drag helper whose
 * drop targets are matched against their containers.
 */
using UnityEngine;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseViewElements : EFMatCongruency.EFMatCongruencyResponseViewElements
    {
        public EFMatCorsiDistractorResponseItemViewElements responseA;
        public EFMatCorsiDistractorResponseItemViewElements responseB;
        public EFMatCorsiDistractorResponseItemDragAndDropper dragAndDropper;
    }
}
