/*
 * Manages the grid of numbered answer buttons. PreparePresent sets the enabled count from the
 * layout and creates one view per button element on the first call only. Present numbers the views
 * in sequence from the item config's minSum and lays them out, and PresentTrialFeedback colours
 * the selected and correct buttons. Throughout, a button's list index is its number minus minSum.
 * PreparePresent must run before the other methods, because they use the view list it builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;

namespace EFMatPasat
{
    public class EFMatPasatResponseItemPresenter
    {
        public EFMatPasatItemConfig itemConfig;

        public List<EFMatPasatResponseItemViewElements> buttons;
        public EFMatPasatResponseItemViewLayout layout;

        private List<EFMatPasatResponseItemView> _buttonViews;
        /// <summary>
        /// Count of active buttons, taken from layout.displayCount; the response view also uses it
        /// to decide which buttons receive click handlers.
        /// </summary>
        public int EnabledCount { get; private set; }
        /// <summary>
        /// Held until the selected button's feedback timer ends.
        /// </summary>
        private Action _feedbackDone;

        public void PreparePresent()
        {
            EnabledCount = layout.displayCount;

            CreateSubviews();
        }

        public void Present()
        {
            PresentSubviews();
        }

        public void Dismiss()
        {
            foreach(var buttonView in _buttonViews)
            {
                buttonView.Dismiss(null);
            }
        }

        private void PresentSubviews()
        {
            // With minSum 2 and five views, the numbers are 2, 3, 4, 5 and 6; with EnabledCount 3,
            // only 2, 3 and 4 are active.
            int num = itemConfig.minSum;
            for (int i = 0; i < _buttonViews.Count; ++i)
            {
                var config = _buttonViews[i].Config as EFMatPasatResponseItemViewConfig;
                config.num = num;

                // Views past EnabledCount still receive a number but are hidden when presented.
                config.isActive = i < EnabledCount;
                
                _buttonViews[i].SetConfig(config);
                _buttonViews[i].Present(null);
                
                ++num;
            }

            // The layout places the first EnabledCount containers and hides the rest.
            layout.Layout(buttons, EnabledCount);
        }

        private void CreateSubviews()
        {
            // Views are created on the first call only; later calls reuse them.
            if (_buttonViews != null)
            {
                return;
            }

            _buttonViews = new List<EFMatPasatResponseItemView>();
            for (int i = 0; i < buttons.Count; ++i)
            {
                _buttonViews.Add(CreateSubview(buttons[i]));
            }
        }

        private EFMatPasatResponseItemView CreateSubview(
            EFMatPasatResponseItemViewElements elements
        )
        {
            var view = new EFMatPasatResponseItemView();
            view.SetElements(elements);
            view.SetConfig(new EFMatPasatResponseItemViewConfig());            

            return view;
        }

        public virtual void ShowEnabledStatus(bool enabled)
        {
            Debug.Log($"[EFMatPasatResponseItemPresenter] ShowEnabledStatus: {enabled}\n");

            foreach (var buttonView in _buttonViews)
            {
                buttonView.ShowEnabledStatus(enabled);
            }
        }

        public void PresentTrialFeedback(
            EFMatPasatFeedbackProperties properties,
            Action done
        )
        {
			_feedbackDone = done;

            // With minSum 2, correctSum 6 and selectedSum 9, the indexes are 4 and 7.
            int indPerCorrect = properties.correctSum - itemConfig.minSum;
			int indSelected 
                = properties.selectedSum- itemConfig.minSum;

			// A sum below minSum has no button, so an error is logged and feedback ends at once.
			if ((indPerCorrect < 0) || (indSelected < 0))
			{
				Debug.LogError(
                    $"[EFMatPasatResponseItemPresenter] PresentTrialFeedback - ERROR: index(s) out of range, correctIndex: {indPerCorrect}, selectedIndex: {indSelected}\n"
			    );

				FeedbackDone(null);
				return;
			}

			var correctColor = Color.green;
			var incorrectColor = Color.red;

			// On a wrong answer the correct button is also shown green, with no callback, so only
			// the selected button's timer signals completion.
			if (!properties.isCorrect)
			{
				_buttonViews[indPerCorrect].PresentFeedback(
					correctColor,
					properties.duration,
					null
				);
			}

			// The selected button turns green if the answer is right and red if it is wrong.
			var selectedColor = properties.isCorrect ?
				correctColor : incorrectColor;

            _buttonViews[indSelected].PresentFeedback(
				selectedColor,
				properties.duration,
				FeedbackDone
			);
        }

        private void FeedbackDone(ITaskView sender)
        {
            _feedbackDone?.Invoke();
            // Cleared so that done fires only once.
            _feedbackDone = null;
        }
    }
}
