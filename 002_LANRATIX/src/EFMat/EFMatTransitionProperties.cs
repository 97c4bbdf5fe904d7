/*
 * Settings for a DOTween-based transition: cut, slide or cross type, an optional direction,
 * weight, ease, duration and delay. By default it is a cross with InOutQuad easing, duration 1 and
 * weight 1.
 */
using DG.Tweening;

namespace EFMat
{
    public class EFMatTransitionProperties
    {
        public enum TransitionType { Cut, Slide, Cross }
        public TransitionType transitionType = TransitionType.Cross;
        public enum TransitionTypeDirection { Neutral, In, Out }
        public TransitionTypeDirection transitionTypeDirection;
        public float weight = 1f;
        public Ease ease = Ease.InOutQuad;
        public float duration = 1f;
        public float delay;
    }
}
