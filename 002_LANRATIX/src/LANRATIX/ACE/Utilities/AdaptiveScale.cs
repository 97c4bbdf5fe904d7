/*
 * Maps a reference scale to a scale for this object along the straight line through two
 * inspector-set pairs.
 */
using System;
using UnityEngine;

namespace LANRATIX.ACE.Utilities
{
    [Serializable]
    public class AdaptiveScale
    {
        [SerializeField] PairReference _pairRefecences1;
        [SerializeField] PairReference _pairRefecences2;

        public float GetCurrentScale(float referenceScale)
        {
            // The slope and intercept are rebuilt on every call. For example, pairs (1,2) and
            // (3,6) give m=2 and n=0, so 2.5 maps to 5. Two pairs with the same ReferenceScale
            // divide by zero.
            var m = (_pairRefecences2.SelfScale - _pairRefecences1.SelfScale) /
                    (_pairRefecences2.ReferenceScale - _pairRefecences1.ReferenceScale);
            var n = _pairRefecences1.SelfScale - _pairRefecences1.ReferenceScale * m;

            return m * referenceScale + n;
        }

        [Serializable]
        public class PairReference
        {
            public float ReferenceScale;
            public float SelfScale;
        }
    }
}
