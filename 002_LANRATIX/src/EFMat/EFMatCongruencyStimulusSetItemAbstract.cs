/*
 * Wrappers that carry either a sprite or a color as a congruency stimulus item, plus a separate
 * holder for a GameObject.
 */
using UnityEngine;

namespace EFMat {
	public class EFMatCongruencyStimulusSetItemSprite: IEFMatCongruencyStimulusSetItem {
		public Sprite sprite;
	}

	public class IEFMatCongruencyStimulusSetItemColor: IEFMatCongruencyStimulusSetItem {
		public Color color;
	}

	/// <summary>
	/// Unlike the two classes above, this holder does not implement
	/// IEFMatCongruencyStimulusSetItem.
	/// </summary>
	public class IEFMatCongruencyStimulusSetItemGameObject {
		public GameObject gameObject;
    }
}
