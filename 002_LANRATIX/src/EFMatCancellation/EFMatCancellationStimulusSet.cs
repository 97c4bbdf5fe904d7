/*
 * Stores a keyed list of sprites as a Unity asset and hands them out by index.
 */
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.Audio;

namespace EFMatCancellation
{
	// scriptable object that stores all media assets required for a cancellation task
	[CreateAssetMenu(fileName = "EFMatCancellation", menuName = "Assessment Assets/EFMat/EFMat Cancellation Stimulus Set", order = 1)]
	public class EFMatCancellationStimulusSet : ScriptableObject
	{
		public string key;
		public List<Sprite> sprites;

		/// <summary>
		/// Returns null when the list is missing or the index is outside 0 to Count - 1; otherwise
		/// it returns a new sprite item. With 5 sprites, index 5 and index -1 both give null.
		/// </summary>
		public IEFMatCancellationStimulusSetItem GetSprite(int index)
		{
			if(sprites == null)
			{
				return null;
			}
			if(index >= sprites.Count || index < 0)
			{
				return null;
			}
			EFMatCancellationStimulusSetItemSprite result = new EFMatCancellationStimulusSetItemSprite() {
				sprite = sprites[index],
			};
			return result;
		}
	}
}
