/*
 * Holds the Unity parts of one countermanding stimulus side and shows that side's sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using TaskPattern;

namespace EFMatCountermanding
{
	/// <summary>
	/// The countermanding stimulus item Unity view components.
	/// </summary>
	public class EFMatCountermandingStimulusItemViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container;
		public Image image;
	}

	/// <summary>
	/// The countermanding stimulus item view configuration.
	/// </summary>
	public class EFMatCountermandingStimulusItemViewConfig : ITaskViewConfig
	{
		public Sprite sprite;
		public EFMatCongruency.EFMatCongruencyItemConfig itemConfig;
	}

	public class EFMatCountermandingStimulusItemView : GeneralTaskView
	{
		EFMatCountermandingStimulusItemViewElements _elements
		{
			get
			{
				return Elements as EFMatCountermandingStimulusItemViewElements;
			}
		}

		EFMatCountermandingStimulusItemViewConfig _config
		{
			get
			{
				return Config as EFMatCountermandingStimulusItemViewConfig;
			}
		}

		protected override bool DoPresent()
		{
			_elements.container.gameObject.SetActive(true);
			// The image object is hidden when there is no sprite, so the empty side shows only its
			// container.
			_elements.image.gameObject.SetActive(_config.sprite != null);
			_elements.image.sprite = _config.sprite;
			return false;
		}

		/// <summary>
		/// Toggles only the container; the image's own visibility stays as DoPresent set it.
		/// </summary>
		public void Show(bool show)
		{
			_elements.container.gameObject.SetActive(show);
		}
	}
}
