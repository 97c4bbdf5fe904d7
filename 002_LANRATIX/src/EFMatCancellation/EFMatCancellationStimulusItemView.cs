/*
 * Displays one stimulus in the row. Presenting activates the item container and assigns the sprite
 * from its config. Show toggles only the container, and the items presenter uses it to hide and
 * reveal the whole row.
 */
using TaskPattern;
using RALNOFEN.Utility;
using RALNOFEN.Mono.Animation;
using UnityEngine;
using TMPro;
using DG.Tweening;

using Debug = UnityEngine.Debug;

namespace EFMatCancellation
{
	public class EFMatCancellationStimulusItemView : GeneralTaskView
	{
		EFMatCancellationStimulusItemViewElements _elements
		{
			get
			{
				return Elements as EFMatCancellationStimulusItemViewElements;
			}
		}
		EFMatCancellationStimulusItemViewConfig _config
		{
			get
			{
				return Config as EFMatCancellationStimulusItemViewConfig;
			}
		}
		override protected bool DoPresent()
		{
			_elements.container.gameObject.SetActive(true);
			_elements.image.sprite = _config.sprite;
			return false;
		}

		public void Show(bool show)
		{
			_elements.container.gameObject.SetActive(show);
		}
	}
}
