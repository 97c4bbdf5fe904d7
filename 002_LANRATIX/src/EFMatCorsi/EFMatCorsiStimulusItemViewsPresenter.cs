/*
 * Builds one item view per entry in itemViewsElements and configures each with a sprite and block
 * colors. Sprites and colors come from stimulusSet, and the matching entry in itemConfigs picks
 * the sprite. Present shows every view and then pairs views with configs by position. The views
 * come from the lazily cached SubViews list, so itemViewsElements, stimulusSet and itemConfigs
 * must all be assigned before Present is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatCorsi
{
    public class EfMatCorsiStimulusItemViewsPresenter
    {
        List<EFMatCorsiStimulusItemView> _subViews;
        /// <summary>
        /// The first read builds the view list from itemViewsElements and caches it. Every later
        /// read returns those same view objects.
        /// </summary>
        public List<EFMatCorsiStimulusItemView> SubViews => _subViews ?? (_subViews = CreateSubviews());

        public List<EFMatCorsiStimulusItemViewElements> itemViewsElements;

        public EFMatCorsiStimulusSet stimulusSet;

        public List<EFMatCorsiItemConfig> itemConfigs;

        public void Present()
        {
            CreateSubviews();
            ShowSubviews(true);
            PresentSubViews();
        }

        public void ShowSubviews(bool show)
        {
            foreach (var subview in SubViews)
            {
                subview.Show(show);
            }
        }

        List<EFMatCorsiStimulusItemView> CreateSubviews()
        {
            var subviews = new List<EFMatCorsiStimulusItemView>();
            for (var i = 0; i < itemViewsElements.Count; i++)
            {
                subviews.Add(CreateSubview(itemViewsElements[i]));
            }

            return subviews;
        }

        EFMatCorsiStimulusItemView CreateSubview(EFMatCorsiStimulusItemViewElements elements)
        {
            var subview = new EFMatCorsiStimulusItemView();
            subview.SetElements(elements);
            return subview;
        }

        void PresentSubViews()
        {
            // Views and configs are paired by index, so their counts must match. For example, 9
            // views and 8 configs logs an error and configures no view at all.
            if (SubViews.Count != itemConfigs.Count)
            {
                Debug.LogError(SubViews.Count != itemConfigs.Count
                    ? $"[EfMatCorsiStimulusItemViewsPresenter] PresentSubViews - SubViews.Count: {SubViews.Count}, itemConfigs.Count: {itemConfigs.Count} mismatch\n"
                    : "");
                return;
            }
            for (var i = 0; i < itemConfigs.Count; i++)
            {
               PresentSubview(SubViews[i], SubviewConfig(stimulusSet, itemConfigs[i]));
            }
        }

        EFMatCorsiStimulusItemViewConfig SubviewConfig(EFMatCorsiStimulusSet stimulusSet, EFMatCorsiItemConfig itemConfig)
        {
            return new EFMatCorsiStimulusItemViewConfig
            {
                sprite = StimulusSprite(stimulusSet, itemConfig),
                blockColor = stimulusSet.blockColor,
                blockActiveColor = stimulusSet.blockActiveColor,
            };
        }

        Sprite StimulusSprite(EFMatCorsiStimulusSet stimulusSet, EFMatCorsiItemConfig itemConfig)
        {
            // Anonymous blocks get a null sprite. Otherwise imageIndex must lie inside the
            // stimulus set's sprite list, because GetSprite returns null for an index outside it.
            return itemConfig.isAnonymousBlock ? null : (stimulusSet.GetSprite(itemConfig.imageIndex) as EFMatCorsiStimulusSetItemSprite).sprite;
        }

        void PresentSubview(EFMatCorsiStimulusItemView subview, EFMatCorsiStimulusItemViewConfig itemConfig)
        {
            subview.SetConfig(itemConfig);
            subview.Present(null);
        }
    }
}
