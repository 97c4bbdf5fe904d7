/*
 * Turns a row config into item views over a fixed list of scene elements. Each Present rebuilds
 * the views, fills each one with the sprite that its config's image index selects from the
 * stimulus set, and leaves them hidden for the caller to show. SubViews builds the views lazily if
 * it is read before any Present.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace EFMatCancellation
{
	public class EfMatCancellationStimulusItemViewsPresenter
	{
		List<EFMatCancellationStimulusItemView> _subViews;

		public List<EFMatCancellationStimulusItemViewElements> itemViewsElements;
		public EFMatCancellationStimulusSet stimulusSet;
		public EFMatCancellationDataSetRowConfig rowConfig;

		public List<EFMatCancellationStimulusItemView> SubViews
		{
			get
			{
				return _subViews != null ? _subViews : _subViews = CreateSubviews();
			}
		}
		public void Present()
		{
			_subViews = CreateSubviews();
			// The views are shown while each item is presented and hidden afterwards; the stimulus
			// view shows them again after layout.
			ShowSubviews(true);
			PresentSubViews();
			ShowSubviews(false);
		}
		public void ShowSubviews(bool show)
		{
			foreach (EFMatCancellationStimulusItemView subView in SubViews)
			{
				subView.Show(show);
			}
		}
		List<EFMatCancellationStimulusItemView> CreateSubviews()
		{
			List<EFMatCancellationStimulusItemView> result = new List<EFMatCancellationStimulusItemView>();
			// Uses the smaller count: with 10 elements and 8 configs, 8 views are made and
			// elements 8 and 9 are deactivated.
			int viewsCount = itemViewsElements.Count < rowConfig.itemConfigs.Count ? itemViewsElements.Count : rowConfig.itemConfigs.Count;
			// Every element is reactivated first, so elements hidden for a shorter earlier row can
			// be used again.
			for (int i = 0; i < itemViewsElements.Count; i++)
			{
				itemViewsElements[i].gameObject.SetActive(true);
			}
			for (int i = 0; i < viewsCount; i++)
			{
				result.Add(CreateSubview(itemViewsElements[i]));
			}
			for (int i = viewsCount; i < itemViewsElements.Count; i++)
			{
				itemViewsElements[i].gameObject.SetActive(false);
			}
			return result;
		}
		EFMatCancellationStimulusItemView CreateSubview(EFMatCancellationStimulusItemViewElements elements)
		{
			EFMatCancellationStimulusItemView result = new EFMatCancellationStimulusItemView();
			result.SetElements(elements);
			return result;
		}
		void PresentSubViews()
		{
			// A mismatch, which happens when the row has more configs than elements, logs an error
			// and presents nothing.
			if(SubViews.Count != rowConfig.itemConfigs.Count)
			{
				Debug.LogError("[EfMatCancellationStimulusItemViewsPresenter] PresentSubViews - SubViews.Count: " + SubViews.Count + ", itemConfigs.Count: " + rowConfig.itemConfigs.Count + " mismatch\n");
				return;
			}
			for (int i = 0; i < rowConfig.itemConfigs.Count; i++)
			{
				PresentSubview(SubViews[i], SubviewConfig(stimulusSet, rowConfig.itemConfigs[i]));
			}
		}
		EFMatCancellationStimulusItemViewConfig SubviewConfig(EFMatCancellationStimulusSet stimulusSet, EFMatCancellationDataSetItemConfig itemConfig)
		{
			EFMatCancellationStimulusItemViewConfig result = new EFMatCancellationStimulusItemViewConfig() {
				sprite = StimulusSprite(stimulusSet, itemConfig)
			};
			return result;
		}
		UnityEngine.Sprite StimulusSprite(EFMatCancellationStimulusSet stimulusSet, EFMatCancellationDataSetItemConfig itemConfig)
		{
			// The image index must name an existing sprite; GetSprite returns null otherwise, and
			// reading sprite from that null throws.
			return (stimulusSet.GetSprite(itemConfig.imageIndex) as EFMatCancellationStimulusSetItemSprite).sprite;
		}
		
		void PresentSubview(EFMatCancellationStimulusItemView subview, EFMatCancellationStimulusItemViewConfig itemConfig)
		{
			subview.SetConfig(itemConfig);
			subview.Present(null);
		}
	}
}
