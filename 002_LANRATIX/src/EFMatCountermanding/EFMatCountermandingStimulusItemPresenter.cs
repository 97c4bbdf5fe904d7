/*
 * Shows a countermanding stimulus as a left and right pair of subviews, only one of which carries
 * an image. Present creates the two subviews on its first call and reuses them afterwards. It
 * picks the sprite side from useImagesA, makes both subviews visible, and presents each with its
 * sprite and the shared item config. PresentTrialFeedback hides both subviews and calls its
 * callback at once. stimulusConfig, stimulusSet and both element sets must be assigned before
 * Present runs.
 */
using System;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding
{
	/// <summary>
	/// A countermanding stimulus item presenter.
	/// </summary>
	public class EFMatCountermandingStimulusItemPresenter
	{
		public EFMatCountermandingStimulusItemViewElements stimElementsLeft;
		public EFMatCountermandingStimulusItemViewElements stimElementsRight;

		public EFMat.EFMatCongruencyStimulusSet stimulusSet;
		public EFMatCongruency.EFMatCongruencyItemConfig stimulusConfig;

		EFMatCountermandingStimulusItemView stimLeftView;
		EFMatCountermandingStimulusItemView stimRightView;

		// Feedback
		Action _feedbacDone;

		Sprite _spriteLeft;
		Sprite _spriteRight;

		public void Present()
		{
			Debug.Log(String.Format("[EFMatCountermandingStimulusItemPresenter] Present - stimulusSet: {0}\n", stimulusSet));
			Debug.Log(String.Format("stimulusConfig: {0}\n", stimulusConfig));
			// stimulusConfig must not be null here, because its fields are read directly.
			Debug.Log("stimulusConfig.problemType: " + stimulusConfig.problemType + "\n");
			Debug.Log(String.Format("stimulusConfig.useImagesA: {0}\n", stimulusConfig.useImagesA));
			Debug.Log(String.Format("stimulusConfig.imagesIndex: {0}\n", stimulusConfig.imagesIndex));
			CreateSubviews();
			SetSprites();
			ShowSubviews(true);
			PresentSubViews();
		}

		void CreateSubviews()
		{
			// The subviews are built only once; later calls reuse them with the same elements.
			if (stimLeftView != null)
			{
				return;
			}
			stimLeftView = CreateSubview(stimElementsLeft, stimulusConfig);
			stimRightView = CreateSubview(stimElementsRight, stimulusConfig);
		}

		/// <summary>
		/// Requires Present to have run first, since both subviews are null until then.
		/// </summary>
		public void ShowSubviews(bool show)
		{
			stimLeftView.Show(show);
			stimRightView.Show(show);
		}

		private EFMatCountermandingStimulusItemView CreateSubview(EFMatCountermandingStimulusItemViewElements elements, EFMatCongruency.EFMatCongruencyItemConfig itemConfig)
		{
			EFMatCountermandingStimulusItemView view = new EFMatCountermandingStimulusItemView();
			view.SetElements(elements);
			return view;
		}

		void PresentSubViews()
		{
			PresentSubview(stimLeftView, SubviewConfig(stimulusConfig, _spriteLeft));
			PresentSubview(stimRightView, SubviewConfig(stimulusConfig, _spriteRight));
		}

		void SetSprites()
		{
			// Image set A goes to the left subview and set B to the right; the other side gets a
			// null sprite, which its view hides.
			if (stimulusConfig.useImagesA)
			{
				_spriteLeft = StimulusSprite(stimulusSet, stimulusConfig);
				_spriteRight = null;
			}
			else
			{
				_spriteLeft = null;
				_spriteRight = StimulusSprite(stimulusSet, stimulusConfig);
			}
		}

		void PresentSubview(EFMatCountermandingStimulusItemView subview, EFMatCountermandingStimulusItemViewConfig itemConfig)
		{
			subview.SetConfig(itemConfig);
			subview.Present(null);
		}

		EFMatCountermandingStimulusItemViewConfig SubviewConfig(EFMatCongruency.EFMatCongruencyItemConfig itemConfig, Sprite sprite)
		{
			return new EFMatCountermandingStimulusItemViewConfig
			{
				sprite = sprite,
				itemConfig = itemConfig,
			};
		}

		Sprite StimulusSprite(EFMat.EFMatCongruencyStimulusSet stimSet, EFMatCongruency.EFMatCongruencyItemConfig itemConfig)
		{
			// Takes the image for the set and index given in the config; the result must be an
			// EFMatCongruencyStimulusSetItemSprite.
			return (stimSet.GetImage(itemConfig.useImagesA, itemConfig.imagesIndex)
				as EFMat.EFMatCongruencyStimulusSetItemSprite).sprite;
		}

		public void PresentTrialFeedback(EFMatCongruency.EFMatCongruencyFeedbackProperties properties, Action done)
		{
			_feedbacDone = done;

			ShowSubviews(false);

			FeedbackDone();
		}

		void FeedbackDone()
		{
			if (_feedbacDone != null)
			{
				_feedbacDone();
			}
			// Cleared after the call, so the same callback cannot run twice.
			_feedbacDone = null;
		}
	}
}
