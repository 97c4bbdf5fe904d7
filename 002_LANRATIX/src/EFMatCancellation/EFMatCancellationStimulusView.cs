/*
 * Shows the row of stimulus images for a trial through a presenter that owns the item views.
 * PreparePresent creates that presenter once and binds it to the scene's item elements. On every
 * present it then refreshes the presenter's row config and stimulus set from the current config.
 * DoPresent builds and fills the item views, which the presenter leaves hidden, runs the layout,
 * and only then shows them. Trial feedback hides the views and returns at once.
 */
using System;
using System.Collections.Generic;
using TaskPattern;
using Implimentation;
using RALNOFEN.Utility;
using RALNOFEN.Mono.Animation;

using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;


namespace EFMatCancellation
{
	public class EFMatCancellationStimulusView : GeneralTaskView, ITaskTrialFeedback
	{
		List<EFMatCancellationStimulusItemViewElements> _stimsView;
		EfMatCancellationStimulusItemViewsPresenter _subviewsPresenter;
		List<EFMatCancellationStimulusItemView> _subViews;
		int _currTargetIndex;

		EFMatCancellationStimulusViewElements _elements
		{
			get
			{
				return Elements as EFMatCancellationStimulusViewElements;
			}
		}
		EFMatCancellationStimulusViewConfig _config
		{
			get
			{
				return Config as EFMatCancellationStimulusViewConfig;
			}
		}
		protected override void PreparePresent()
		{
			if(_subviewsPresenter == null)
			{
				_subviewsPresenter = new EfMatCancellationStimulusItemViewsPresenter();
				// The elements are bound only when the presenter is created, because the element
				// list belongs to the scene and does not change between trials.
				_subviewsPresenter.itemViewsElements = _elements.stims;
			}
			_subviewsPresenter.rowConfig = _config.rowConfig;
			_subviewsPresenter.stimulusSet = _config.stimulusSet;
		}
		protected override bool DoPresent()
		{
			CancelCoroutines();
			_elements.container.gameObject.SetActive(true);
			
			_subviewsPresenter.Present();
			// Layout runs while the items are hidden and before ShowSubviews(true), so the row
			// appears already arranged.
			_elements.layout.Layout();
			ShowSubviews(true);
			return false;
		}
		EFMatCancellationStimulusItemViewConfig SubviewConfig(EFMatCancellationStimulusSet stimulusSet, EFMatCancellationDataSetItemConfig dataSetItemConfig)
		{
			EFMatCancellationStimulusItemViewConfig result = new EFMatCancellationStimulusItemViewConfig() {
				sprite = StimulusSprite(stimulusSet, dataSetItemConfig)
			};
			return result;
		}
		UnityEngine.Sprite StimulusSprite(EFMatCancellationStimulusSet stimulusSet, EFMatCancellationDataSetItemConfig dataSetItemConfig)
		{
			return (stimulusSet.GetSprite(dataSetItemConfig.imageIndex) as EFMatCancellationStimulusSetItemSprite).sprite;
		}
		
		void PresentSubview(EFMatCancellationStimulusItemView subview, EFMatCancellationStimulusItemViewConfig itemConfig)
		{
			subview.SetConfig(itemConfig);
			subview.Present(null);
		}
		
		void ShowSubviews(bool show)
		{
			_subviewsPresenter.ShowSubviews(show);
		}

		#region ITaskTrialFeedback
		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
		{
			ShowSubviews(false);
			done?.Invoke(this);
		}
		#endregion
	}
}
