/*
 * Runs the tap phase of one cancellation row. Presenting resets state, shows the item buttons and
 * the next button, and stamps the start time. Each tap on an item to the right of the last
 * accepted one is then added to an index sequence and an action log with timing and target data.
 * The next button logs a final action and ends the response. Trial feedback disables and hides
 * every button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Utility;
using RALNOFEN.Mono;
using TaskPattern;

using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace EFMatCancellation
{
	public class EFMatCancellationResponseView : GeneralTaskResponseView, ITaskTrialFeedback
	{
		/// <summary>
		/// This live list is handed out by ResponseSequence and GetTappedButtons, and
		/// ResetResponseSequence clears it in place, so a caller holding it sees it emptied on the
		/// next present.
		/// </summary>
		List<int> _responseSequence = new List<int>();
		double _displayDoneTime;

		/// <summary>
		/// A value of zero after ResetVariables marks that nothing has been tapped in this row yet,
		/// and AddButtonTap then measures time from _responseStartTime instead.
		/// </summary>
		double _lastButtonDownTime;
		double _responseStartTime;
		/// <summary>
		/// Holds the index of the last accepted tap, or -1 before the first; taps at or to the left
		/// of it are ignored.
		/// </summary>
		int _selectedButtonIndex;
		bool _isTimeout;

		List<EFMatCancellationActionOutput> _actionLog = new List<EFMatCancellationActionOutput>();

		EFMatCancellationResponseViewElements _elements
		{
			get
			{
				return Elements as EFMatCancellationResponseViewElements;
			}
		}
		EFMatCancellationResponseViewConfig _config
		{
			get
			{
				return Config as EFMatCancellationResponseViewConfig;
			}
		}

		public List<int> ResponseSequence
		{
			get
			{
				return _responseSequence;
			}
		}

		#region GeneralTaskView
		override protected bool DoPresent()
		{
			base.DoPresent();
			ResetVariables();
			ShowButtons(true);
			ResetResponseSequence();
			ClearFeedback();
			_responseStartTime = Epoch.Time;
			return false;
		}
		override protected void AddListeners()
		{
				// Clearing first keeps a second AddListeners call from registering every handler
				// twice.
				RemoveListeners();
				_elements.btnNext.onClick.AddListener(TappedNext);
				for (int i = 0; i < _elements.items.Count; i++)
				{
					// A per-iteration copy is needed because the lambda would otherwise capture
					// the shared loop variable, and every button would report the final count.
					int buttonID = i;
					_elements.items[i].button.onClick.AddListener(()=> {
						TappedButton(buttonID);
					});
				}
				EnableButtons(true);
		}
		override protected void RemoveListeners()
		{
			_elements.btnNext.onClick.RemoveAllListeners();
			foreach (var item in _elements.items)
			{
				item.button.onClick.RemoveAllListeners();
			}
		}
		#endregion
		void ShowButtons(bool show)
		{
			ShowBtnNext(show);
			foreach (EFMatCancellationResponseItemViewElements item in _elements.items)
			{
				item.container.gameObject.SetActive(show);
			}
		}
		void EnableButtons(bool enable)
		{
			EnableBtnNext(enable);
			foreach (EFMatCancellationResponseItemViewElements item in _elements.items)
			{
				item.button.enabled = enable;
			}
			_displayDoneTime = Epoch.Time;
		}
		void ShowBtnNext(bool show)
		{
			_elements.btnNext.gameObject.SetActive(show);
		}
		void EnableBtnNext(bool enable)
		{
			_elements.btnNext.enabled = enable;
		}

		protected override void TappedButton(int index)
		{
			// Only forward taps count: after a tap on item 2, taps on 0, 1 or 2 do nothing, while
			// a tap on 5 is accepted.
			if (index <= _selectedButtonIndex) // we don't allow back tap
			{
				return;
			}
			// AddButtonTap must run before the two fields below change, because it measures
			// distance and time from the previous accepted tap.
			AddButtonTap(index);
			_elements.items[index].checkmark.SetActive(true);
			HandleFeedback(index);
			_lastButtonDownTime = Epoch.Time;
			_selectedButtonIndex = index;
		}
		void HandleFeedback(int index)
		{
			if (!(Config as EFMatCancellationResponseViewConfig).showFeedback)
			{
				return;
			}
			_elements.items[index].feedback.gameObject.SetActive(true);

			// An image index of 0 or 1 gets the happy face sprite, and any other index gets the
			// sad face.
			if (_config.trial.items[index].imageIndex == 0 || _config.trial.items[index].imageIndex == 1)
			{
				_elements.items[index].feedback.sprite = _elements.happyFace;
			}
			else
			{
				_elements.items[index].feedback.sprite = _elements.sadFace;
			}
		}
		void ClearFeedback()
		{
			foreach (EFMatCancellationResponseItemViewElements item in _elements.items)
			{
				item.feedback.gameObject.SetActive(false);
			}
		}
		void AddButtonTap(int buttonIndex)
		{
			_responseSequence.Add(buttonIndex);
			// Example: a first tap on item 3 logs 3 items processed and the time since the row
			// started; a following tap on item 7 logs 7 - 3 = 4 and the time since the tap on 3.
			EFMatCancellationActionOutput actionOutput = new EFMatCancellationActionOutput() {
                // how many items have they seen since the last time they made a selection, or since row start if first tap
                itemsProcessedSinceLastAction = _selectedButtonIndex < 0 ? (buttonIndex) : (buttonIndex - _selectedButtonIndex),
                // time since last touch - same as above
                timeSinceLastSelectionOrRowStart = _lastButtonDownTime == 0f ? Epoch.Time - _responseStartTime : Epoch.Time - _lastButtonDownTime,

                action = EFMatCancellationActionOutput.ActionCode.ButtonPress,
                characterPosition = buttonIndex,
                selectedStim = _config.trial.items[buttonIndex].imageIndex,
                selectionIsTarget = _config.trial.items[buttonIndex].isTarget,
                timeOfAction = Epoch.Time
            };

            _actionLog.Add(actionOutput);
		}
		protected virtual void TappedNext() {
			// Logs a NextPress entry with position and stimulus set to -1 and the same timing rule
			// as a tap, then ends the response.
			EFMatCancellationActionOutput actionOutput = new EFMatCancellationActionOutput() {
				action = EFMatCancellationActionOutput.ActionCode.NextPress,
				characterPosition = -1,
				selectedStim = -1,
				itemsProcessedSinceLastAction = _selectedButtonIndex < 0 ? (8) : (8 - _selectedButtonIndex),
				timeSinceLastSelectionOrRowStart = _lastButtonDownTime == 0f ? Epoch.Time - _responseStartTime : Epoch.Time - _lastButtonDownTime,
				selectionIsTarget = false,
				timeOfAction = Epoch.Time
            };
            _actionLog.Add(actionOutput);
			ResponseDone();
		}

		protected override void ResponseDone() {
			base.ResponseDone();
		}

		#region IEFMatCancellationTaskResponse methods
		public void ResetResponseSequence()
		{
			_responseSequence.Clear();
			foreach (EFMatCancellationResponseItemViewElements item in _elements.items)
			{
				item.checkmark.SetActive(false);
			}
		}
		public void HandleTimeout()
		{
			_isTimeout = true;
		}
		public bool IsTimeout()
		{
			return _isTimeout;
		}

		public void ResetVariables()
        {
            _isTimeout = false;
            _lastButtonDownTime = 0f;
            _selectedButtonIndex = -1;

            // A new list is made here instead of calling Clear, so an action log already returned
            // by GetActionLogList stays intact after the next trial starts.
            _actionLog = new List<EFMatCancellationActionOutput>();
        }

		public double ResponseStartTime()
        {
            return _responseStartTime;
        }

        public List<int> GetTappedButtons()
        {
            return _responseSequence;
        }

		public List<EFMatCancellationActionOutput> GetActionLogList()
        {
            return _actionLog;
        }
		#endregion
		
		
		#region ITaskTrialFeedback
		/// <summary>
		/// The properties argument is not read; the buttons are disabled and hidden, and done then
		/// runs at once with this view.
		/// </summary>
		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
		{
			EnableButtons(false);
			ShowButtons(false);
			done?.Invoke(this);
		}
		#endregion
	}
}
