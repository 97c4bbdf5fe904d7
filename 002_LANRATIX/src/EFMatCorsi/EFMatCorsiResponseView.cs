/*
 * Runs the response phase. Presenting resets per-trial state and shows the item buttons, Clear,
 * Done and the title. An item tap records its index, numbers the item on screen and passes the
 * index to viewDelegate. Clear restarts the numbering and asks the delegate to reset the items.
 * Done or a timeout hides everything. Every action goes into the action log as a code, a button
 * index, the time since the last mouse press, and the current time. The responder reads these
 * through the getters once ViewEventHandler fires.
 */
using System.Collections.Generic;
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ZENTANOR;

namespace EFMatCorsi {
public class EFMatCorsiResponseView : GeneralTaskResponseView {
	private EFMatCorsiResponseViewElements _elements => Elements as EFMatCorsiResponseViewElements;
	/// <summary>
	/// Running tap ordinal shown on item labels; it returns to 0 on Clear, so numbering restarts at
	/// 1.
	/// </summary>
	private int _tapCount;
	private int _tappedClear;
	/// <summary>
	/// Item indices in tap order, repeats included; replaced only on present and not emptied by
	/// Clear.
	/// </summary>
	private List<int> _tappedButtons;
	/// <summary>
	/// executedEventIndex, buttonIndex, anemic?, tapTime, actionTime
	/// </summary>
	private List<(int, int, bool, double, double)> _actionLog;
	/// <summary>
	/// Time the item buttons were last enabled; the responder reports it as responseStart.
	/// </summary>
	private double _displayDoneTime;
	private double _buttonDownTime;
	public IEFMatCorsiResponseViewDelegate viewDelegate;
	
	public List<int> TappedButtons => _tappedButtons;
	
	protected override bool DoPresent() {
		base.DoPresent();
		// Allocates fresh lists, so each presentation starts with an empty log, while an earlier
		// output keeps the lists it already references.
		ResetButtonTaps();
		ShowButtons(true);
		ShowTitle(true);
		ResetTapCount();
		return false;
	}
	
	protected override bool DoDismiss() {
		RemoveListeners();
		_elements.btnClear.gameObject.SetActive(false);
		_elements.btnDone.gameObject.SetActive(false);
		return false;
	}
	
	private void ShowButtons(bool show) {
		_elements.btnClear.gameObject.SetActive(show);
		_elements.btnDone.gameObject.SetActive(show);
		foreach(var item in _elements.items) {
			item.container.gameObject.SetActive(show);
		}
	}
	
	/**
	 * Listeners
	 */
	protected override void AddListeners() {
		// Clears old handlers first, so wiring again cannot stack duplicate listeners that would
		// log each tap twice.
		RemoveListeners();
		_elements.btnClear.onClick.AddListener(TappedClear);
		_elements.btnDone.onClick.AddListener(TappedDone);
		for(var i=0; i<_elements.items.Count; i++) {
			// Copies the loop variable so each closure captures its own index rather than the
			// final value of i.
			var btnIndex = i;
			_elements.items[i].button.onClick.AddListener(()=> {
				TappedButton(btnIndex);
			});
		}
		EnableButtons(true);
	}
	
	protected override void RemoveListeners() {
		_elements.btnClear.onClick.RemoveAllListeners();
		_elements.btnDone.onClick.RemoveAllListeners();
		foreach(var item in _elements.items)
		{
			item.button.onClick.RemoveAllListeners();
		}
		// Only item buttons are disabled here; callers hide Clear and Done separately.
		EnableButtons(false);
	}
	
	private void EnableButtons(bool enable) {
		foreach(var item in _elements.items) {
			item.button.enabled = enable;
		}
		// Disabling leaves the earlier stamp in place, so only enabling moves responseStart.
		if (enable) _displayDoneTime = Epoch.Time;
	}
	
	
	/**
	 * Sequence
	 */
	private void TappedClear() {
		// Code 0 marks Clear, with -1 because no item is involved. The tap time is now minus the
		// last mouse-down: pressed at 10.20 and clicked at 10.35 gives 0.15.
		_actionLog.Add((0, -1, false, Epoch.Time - _elements.GetBtnDownTime(), Epoch.Time));
		_tappedClear++;
		// Resets labels and ordinal only; _tappedButtons keeps the taps made before Clear.
		ResetTapCount();
		// The delegate restores the stimulus items; the stimulus view does this by sliding all of
		// them back up.
		viewDelegate?.ResetItems();
	}

	private void TappedDone() {
		// Code 9 marks Done; the responder reuses code 9 for timeouts.
		_actionLog.Add((9, -1, false, Epoch.Time - _elements.GetBtnDownTime(), Epoch.Time));
		ResponseDone();
	}
	
	protected override void TappedButton(int index) {
		// 1 - do responder stuff
		_buttonDownTime = Epoch.Time;
		// Code 1 marks an item tap; the tap is logged before the label changes.
		AddButtonTap(index);
		UpdateTapCount(index);

		// 2 - do stimulus view stuff
		viewDelegate?.TappedItem(index);
	}
	
	private void AddButtonTap(int buttonIndex) {
		_tappedButtons.Add(buttonIndex);
		_actionLog.Add((1, buttonIndex, false, Epoch.Time - _elements.GetBtnDownTime(), Epoch.Time));
	}
	
	private void ResetButtonTaps() {
		_tappedButtons = new List<int>();
		_actionLog = new List<(int, int, bool, double, double)>();
		_tappedClear = 0;
	}
	
	private void UpdateTapCount(int forTargetIndex) {
		_tapCount++;	
		// The label shows the ordinal, so the third tap shows 3; tapping the same item again
		// overwrites its label with the newer number.
		_elements.items[forTargetIndex].label.text = $"{_tapCount}";
	}
	
	private void ResetTapCount() {
		_tapCount = 0;
		foreach(var item in _elements.items) {
			item.label.text = "";
		}
	}
	
	/**
	 * Response Done
	 */
	protected override void ResponseDone()
	{
		// Input and visuals are torn down before notifying, so no later tap can alter the lists
		// the responder then reads.
		RemoveListeners();
		ResetTapCount();
		ShowButtons(false);
		ShowTitle(false);
		ViewEventHandler?.Invoke(this);
	}
	
	private void ShowTitle(bool show) {
		_elements.title.gameObject.SetActive(show);
	}
	
	/**
	 * Need to force stop processes, and do a timeout
	 */
	public void HandleTimeout()
	{
		// Same teardown as ResponseDone, but it raises no ViewEventHandler and also cancels
		// running coroutines.
		RemoveListeners();
		ResetTapCount();
		ShowButtons(false);
		ShowTitle(false);
		CancelCoroutines();
	}
  
   	public int TappedClearNum() {
   		return _tappedClear;
   	}
   	
  	public double DoneButtonDisplayTime() {
  		return _displayDoneTime;
  	}
  	
  	public List<int> GetTappedButtons() {
  		return _tappedButtons;
  	}
  	
  	public List<(int, int, bool, double, double)> GetActionLogList() {
  		return _actionLog;
  	}
}

/// <summary>
/// Config for the response view holding its timing settings.
/// </summary>
public class EEFMatCorsiResponseViewConfig : ITaskViewConfig {
	public EFMatCorsiTimingConfig timingConfig;
}

}
