/*
 * Serialized parts of the tutorial view: its container, a props group and the keyframe sequences
 * that EFMatTutorialView.Play runs in order.
 */
using System.Collections.Generic;
using UnityEngine;

using ZENTANOR;
using TaskPattern;

namespace EFMat
{
    public class EFMatTutorialViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public EFMatPropsViewElements props;
        public List<TKeyframeSequence> sequences;
    }
}
