/*
 * Plays targets in presentOrder. Starting from -1, it finds the item whose presentOrder equals the
 * next number, highlights it, and repeats until no item matches. Then every item slides up and
 * stays up, and the done callback fires once all slides report back. A sequence delegate, when
 * set, hears about each target and must call ResumePresentSequence to go on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TaskPattern;

namespace EFMatCorsi {
using Debug = DBG.Debug;

public class EFMatCorsiTargetSequencePresenter : IResumablePresentationSequence {
	public IStimulusSequenceDelegate sequenceDelegate;
	public EFMatCorsiStimulusViewConfig Config { get; set; }
	public List<EFMatCorsiStimulusItemView> Subviews { get; set; }
	
	private Action _done;
	private int _currTargetIndex; // matches presentOrder value
	private EFMatCorsiStimulusItemTiming _timing;
	private int _slideDoneCount;

	public void PresentTargets(Action done) {
		_done = done;
		// Starts at -1 so the first lookup searches for presentOrder 0.
		_currTargetIndex = -1;
		SetTiming();
		ShowNextTarget();
	}
	
	private void SetTiming() {
		// One timing object is reused and its fields are recopied from Config on every present.
		if(_timing == null) {
			_timing = new EFMatCorsiStimulusItemTiming();
		}
		_timing.cueTime = Config.timingConfig.stimDisplayTime;
		_timing.betweenCueTime = Config.timingConfig.betweenCueDelay;
		_timing.slideUpDuration = Config.slideUpDuration;
		_timing.slideDownDuration = Config.slideDownDuration;
	}
	
	private void PresentTargetsDone()
	{
		_done?.Invoke();
		// Cleared after invoking, so later completions do nothing.
		_done = null;
	}
	
	/**
	 * Helpers
	 */
	private void PopupAllUpAfterSequence()
	{
		// Counts completions from every subview; with 9 tiles, done fires on the ninth callback.
		_slideDoneCount = 0;
		foreach(var item in Subviews)
		{
			item.SlideUpAndStayUp(_timing.slideUpDuration, SlideUpDone);
		}
	}
	
	private void SlideUpDone() { 
		_slideDoneCount++;
		if(_slideDoneCount >= Subviews.Count) {
			PresentTargetsDone();
		}
	}
	
	// 1 - highlight method
	private void ShowNextTarget() {
		int viewIndex = NextViewIndex();
		if(viewIndex < 0) {
			PopupAllUpAfterSequence();
			return;
		}
		PresentTarget(viewIndex);
	}
	
	private void PresentTarget(int viewIndex) {
		Subviews[viewIndex].Highlight(PresentTargetDone, _timing);
	}
	
	private void PresentTargetDone() {
		// Advanced only after the highlight chain completes, so NextViewIndex then looks for the
		// following order number.
		_currTargetIndex++;
		if(sequenceDelegate != null) {
			sequenceDelegate.PresentedSequenceItem(this);
		} else {
			ShowNextTarget();
		}
	}
	
	// 2 - helper
	private int NextViewIndex() {
		var retVal = -1;
		var next = _currTargetIndex + 1;
		// A linear scan returning the first match. With orders 0, 1, 3 the sequence ends after 1,
		// because 2 is never found; duplicate orders play only the lower-indexed item.
		for(var i=0; i<Config.itemConfigs.Count; i++) {
			if(Config.itemConfigs[i].presentOrder == next) {
				retVal = i;
				break;
			}
		}
		return retVal;
	}
	
	/**
	 * Used by Practice mode
	 */
	public void ResetItems() {		
		// The null callback leaves the done count untouched; _timing is set only by
		// PresentTargets, so that must have run first.
		foreach(var item in Subviews) {
			item.SlideUpAndStayUp(_timing.slideUpDuration, null);
		}
	}
	
	public void SelectedItem(int index)
	{
		Subviews[index].SlideDownAndStayDown(_timing.slideDownDuration, null);
	}
	
	
	public void ResumePresentSequence() {
		ShowNextTarget();
	}
}

public class EFMatCorsiStimulusItemTiming {
	public float cueTime;
	public float betweenCueTime;
	public float slideUpDuration;
	public float slideDownDuration;
}

}
