/*
 * Wraps one sprite as a stimulus set item; GetSprite returns this type.
 */
using UnityEngine;
using RALNOFEN.Audio;

namespace EFMatCancellation
{
	public class EFMatCancellationStimulusSetItemSprite : IEFMatCancellationStimulusSetItem
	{
		public Sprite sprite;
	}
}
