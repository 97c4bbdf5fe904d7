/*
 * Wraps a GameObject so it can serve as a stimulus set item.
 */
using UnityEngine;
using RALNOFEN.Audio;

namespace EFMatCancellation
{
	public class EFMatCancellationStimulusSetItemGameObject : IEFMatCancellationStimulusSetItem
	{
		public GameObject gameObject;
	}
}
