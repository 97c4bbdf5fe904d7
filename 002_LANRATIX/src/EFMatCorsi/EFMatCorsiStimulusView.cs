/*
 * Presents the stimulus layout and plays the target sequence. PreparePresent builds or refreshes
 * the item presenter and the sequence presenter from the config. DoPresent shows the items and the
 * watch indicator, starts the sequence, and calls PresentDone when it ends. The class is also the
 * response view's delegate, passing taps and clears on to the sequence presenter. It is the
 * sequence presenter's delegate as well, forwarding each finished target outward or resuming at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;

namespace EFMatCorsi {
using Debug = DBG.Debug;

public class EFMatCorsiStimulusView : GeneralTaskView, IStimulusSequenceDelegate, IResumablePresentationSequence, IEFMatCorsiResponseViewDelegate {
	private EFMatCorsiStimulusViewElements _elements => Elements as EFMatCorsiStimulusViewElements;
	private EFMatCorsiStimulusViewConfig _config => Config as EFMatCorsiStimulusViewConfig;
	public IStimulusSequenceDelegate sequenceDelegate;
	
	private EfMatCorsiStimulusItemViewsPresenter _subviewsPresenter;
	private EFMatCorsiTargetSequencePresenter _targetSequencePresenter;
	private List<EFMatCorsiStimulusItemView> _subViews;
	private int _currTargetIndex;
	
	/// <summary>
	/// Must run before DoPresent, which uses both presenters created here.
	/// </summary>
	protected override void PreparePresent() {
		// Created once and bound to the scene's stim list; later presents only refresh its configs
		// and stimulus set.
		if(_subviewsPresenter == null) {
			_subviewsPresenter = new EfMatCorsiStimulusItemViewsPresenter { itemViewsElements = _elements.stims };
		}
		_subviewsPresenter.itemConfigs = _config.itemConfigs;
		_subviewsPresenter.stimulusSet = _config.stimulusSet;
		
		if(_targetSequencePresenter == null) {
			_targetSequencePresenter = new EFMatCorsiTargetSequencePresenter();
		}
		// Reassigned each time so the sequence presenter sees the item presenter's current
		// subviews.
		_targetSequencePresenter.Subviews = _subviewsPresenter.SubViews;
		_targetSequencePresenter.Config = _config;
		// Routes each finished target back through PresentedSequenceItem below.
		_targetSequencePresenter.sequenceDelegate = this;
	}
	
	protected override bool DoPresent() {	
		_elements.container.gameObject.SetActive(true);
		_subviewsPresenter.Present();
		ShowWatchIndicator(true);
		_targetSequencePresenter.PresentTargets(PresetTargetsDone);
		// title is for practice only
		ShowTitle(true);
		// Returns true here; PresentDone is called later from PresetTargetsDone once the sequence
		// ends.
		return true;
	}
	
	private void PresetTargetsDone()
	{
		ShowWatchIndicator(false);
		ShowTitle(false);
		PresentDone();
	}
	
	private void ShowSubviews(bool show) {
		_subviewsPresenter.ShowSubviews(show);
	}
	
	private void ShowWatchIndicator(bool show) {
		_elements.watchIndicator.SetActive(show);
	}
	
	/**
	 * DISMISS
	 */
	private void DismissStims()
	{
		ShowSubviews(false);
	}

	protected override bool DoDismiss()
	{
		// Stops coroutines on this view's elements component before hiding the items.
		_elements.StopAllCoroutines();
		DismissStims();
		return false;
	}
	
	/**
	 * Misc
	 */
    private void ShowTitle(bool show) {
        _elements.title.gameObject.SetActive(show);
    }
    
    /**
	 * EFMatCorsiResponseViewDelegate
     */
    public void TappedItem(int index)
    {
    	// The response button index is used directly as a subview index, so response items and
    	// stimulus items must line up one to one.
    	_targetSequencePresenter.SelectedItem(index);    	
    }
    
    public void ResetItems() {
    	_targetSequencePresenter.ResetItems();
    }
    
    /**
     * IResumablePresentationSequence
     */
    public void Show(bool show) {
		_elements.container.gameObject.SetActive(show);
	}

	/// <summary>
	/// With an outer delegate the sequence pauses until that delegate calls ResumePresentSequence;
	/// without one it continues at once.
	/// </summary>
	public void PresentedSequenceItem(IResumablePresentationSequence sender) {
		if(sequenceDelegate != null) {
			sequenceDelegate.PresentedSequenceItem(this);
		}else {
			ResumePresentSequence();
		}
	}
	
	public void ResumePresentSequence() {
		_targetSequencePresenter.ResumePresentSequence();
	}
}

public class EFMatCorsiStimulusViewConfig : ITaskViewConfig {
	public EFMatCorsiTimingConfig timingConfig;
	public EFMatCorsiStimulusSet stimulusSet;
	public List<EFMatCorsiItemConfig> itemConfigs;
	public float cueTime;
	public float betweenCueTime;
	public float slideUpDuration;
	public float slideDownDuration;
}
}
