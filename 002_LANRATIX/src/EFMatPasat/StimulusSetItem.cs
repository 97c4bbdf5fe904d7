/*
 * A marker interface with two carriers, one wrapping a GameObject and one a Sprite, so that
 * stimulus items can be returned under one type.
 */
using UnityEngine;

namespace EFMatPasat {
    public interface IEFMatPasatStimulusSetItem { }

    public class EFMatPasatStimulusSetItemGameObject : IEFMatPasatStimulusSetItem {
        public GameObject gameObject;
    }

    public class EFMatPasatStimulusSetItemSprite : IEFMatPasatStimulusSetItem {
        public Sprite sprite;
    }
}
