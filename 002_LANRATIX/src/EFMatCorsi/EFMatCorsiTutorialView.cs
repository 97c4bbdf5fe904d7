/*
 * Drives the tutorial's keyframe sequence by registering itself as the sequence's event delegate.
 * The event "stims-1" builds one image tile per stimulus slot using sprite 1 from the stimulus
 * set. Events "show-N" reveal tile N and slide it up. Any other name is acknowledged straight
 * away. Each event reports back through the stored callback, which lets the sequence move on.
 */
using System;
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;
using ZENTANOR;
using EFMat;

namespace EFMatCorsi {
public class EFMatCorsiTutorialView : EFMatTutorialView, ITKeyframeSequenceEventDelegate {
	private EFMatCorsiTutorialViewElements _elements => Elements as EFMatCorsiTutorialViewElements;
	private List<EFMatCorsiStimulusItemView> _itemViews;
	private TKeyframeSequenceEventNode _eventNode;
	private Action<TKeyframeSequenceEventNode> _eventHandled;
	private int _showingIndex;

	protected override bool DoPresent() {
		_elements.container.gameObject.SetActive(true);
		RunAfterDelay(30, tmpdone);
		return false;
	}
	
	private void tmpdone() {}
	
	public override void WillRunSequence(TKeyframeSequence sequence) {
		sequence.sequenceEventDelegate = this;
	}
	
	public void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled) {
		_eventNode = node;
		_eventHandled = eventHandled;
		// Splits on '-', so "show-3" gives "show" and "3".
		var vals = node.eventName.Split('-');
		int valSecond;
		if("stims-1" == node.eventName) {
			var seqItem = _elements.stimulusSet.GetSprite(1) as EFMatCorsiStimulusSetItemSprite;
			CreateItemViews(seqItem.sprite);
			SequenceEventDone();
		} else if("show" == vals[0] && int.TryParse(vals[1], out valSecond)) {
			ShowStim(valSecond);
		}else {
			SequenceEventDone();
		}
	}
	
	private void ShowStim(int itemIndex) {
		Debug.Log($"show - {itemIndex}\n");
		// Remembered so SlideBackDown moves the same tile.
		_showingIndex = itemIndex;
		_itemViews[itemIndex].Show(true);
		_itemViews[itemIndex].SlideUpAndStayUp(.5f, SequenceEventDone);
	}
	
	private void SlideBackDown() {
		_itemViews[_showingIndex].SlideDownAndStayDown(.5f, SequenceEventDone);
	}
	
	private void CreateItemViews(Sprite sprite)
	{
		// Built only once; a repeated "stims-1" keeps the tiles made the first time.
		if(_itemViews != null) {
			return;
		}
		_itemViews = new List<EFMatCorsiStimulusItemView>();
		for(int i=0; i<_elements.stimulusViewElements.stims.Count; i++) {
			var itemView = new EFMatCorsiStimulusItemView();
			// Each tile gets the scene's stim elements and a config with the sprite, so it is
			// presented in image mode.
			itemView.SetElements(_elements.stimulusViewElements.stims[i]);
			itemView.SetConfig(new EFMatCorsiStimulusItemViewConfig{
				sprite = sprite,
				cueTime = 1f,
				slideUpDuration = .5f,
				slideDownDuration = 1f
			});
			_itemViews.Add(itemView);
			itemView.Present(null);
		}
	}
	
	private void ShowItemViews(bool show) {
		foreach(var v in _itemViews) {
			v.Show(show);
		}
	}
	
	
	private void SequenceEventDone() {
		// Hands back the node of the most recent event, since each event overwrites both stored
		// fields.
		_eventHandled?.Invoke(_eventNode);
	}
}

}
