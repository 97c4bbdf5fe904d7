/*
 * Drives one stimulus tile. With no sprite in its config the tile is a colored block; with a
 * sprite it is an image that slides up out of a hole. Highlight stores a callback and timing and
 * runs a chain: flash the block or slide the image up, wait cueTime, revert or slide down, wait
 * betweenCueTime, then invoke the callback. Waits are coroutines on the elements MonoBehaviour,
 * and each new wait stops the previous ones. The public stay-up and stay-down slides move the
 * sprite outside that chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using TaskPattern;

namespace EFMatCorsi {
using Debug = DBG.Debug;

public class EFMatCorsiStimulusItemView : GeneralTaskView {
	private EFMatCorsiStimulusItemViewElements _elements => Elements as EFMatCorsiStimulusItemViewElements;
	private EFMatCorsiStimulusItemViewConfig _config => Config as EFMatCorsiStimulusItemViewConfig;
	/// <summary>
	/// Callback of the current Highlight; each call overwrites it, so a second highlight on the
	/// same tile replaces the first callback.
	/// </summary>
	private Action _highlightDone;
	/// <summary>
	/// Timing object supplied by the sequence presenter; SlideUp, SlideDown and the waits read it,
	/// so Highlight must have run first.
	/// </summary>
	private EFMatCorsiStimulusItemTiming _timing;
	
	protected override bool DoPresent()
	{
		_elements.container.gameObject.SetActive(true);
		if(IsAnonymous()) {
			ShowAnonymousStart();
		}else {
			ShowImageStart();
		}
		return false;
	}
	
	private bool IsAnonymous() {
		return _config.sprite == null;
	}
	
	public void Show(bool show) {
		_elements.container.gameObject.SetActive(show);
	}
		
	// highlight sequence calls -
	public void Highlight(Action highlightDone, EFMatCorsiStimulusItemTiming timing) {
		_highlightDone = highlightDone;
		_timing = timing;
		if(_config.sprite != null) {
			HightlightImage();
		} else {
			HighlightAnonymous();
		}
	}
	
	private void HightlightDone() {
		// Every highlight ends with this extra wait: a block with cueTime 1 and betweenCueTime 0.5
		// invokes its callback 1.5 s after starting.
		RunFunctionAfterTime(_timing.betweenCueTime, DelayDone);
	}
	
	private void DelayDone() {
		_highlightDone?.Invoke();
	}
	
	private void ShowAnonymousStart() {
		// Also recenters the sprite container, so a block is never left offset.
		_elements.image.color = _config.blockColor;
		(_elements.spriteContainer as RectTransform).anchoredPosition = new Vector2(0, 0);
	}
	
	private void HighlightAnonymous() {
		ShowAnonymousStart();
		// Replaces the base color just set, so the block shows the active color for cueTime.
		_elements.image.color = _config.blockActiveColor;
		RunFunctionAfterTime(_timing.cueTime, HighlightAnonymousDone);
	}
	
	private void HighlightAnonymousDone() {
		_elements.image.color = _config.blockColor;
		HightlightDone();
	}
	
	/**
	 * image
	 */
	private void ShowImageStart() {
		_elements.holeBackground.SetActive(true);
		_elements.holeForeground.SetActive(true);
		_elements.image.sprite = _config.sprite;
		var rt = _elements.spriteContainer as RectTransform;
		var height = ImageHeight();
		// Puts the sprite one image-height below its anchor, hidden in the hole; a 200-unit-high
		// image starts at y = -200.
		rt.anchoredPosition = new Vector2(0, -height);
	}
	
	private void HightlightImage() {
		// Snaps back to the hidden position before sliding, so each highlight starts low even if
		// the tile was left up.
		ShowImageStart();
		SlideUp();
	}
	
	public void SlideUpAndStayUp(float duration, Action done) {
		(_elements.spriteContainer as RectTransform).DOAnchorPos(new Vector2(0,0), duration).SetEase(Ease.OutExpo).OnComplete(() => {
			SlideAndStayUpDone(done);
		});
	}
	
	private void SlideAndStayUpDone(Action done)
	{
		done?.Invoke();
	}
	
	public void SlideDownAndStayDown(float duration, Action done) {
		var rt = _elements.spriteContainer as RectTransform;
		var height = ImageHeight();
		rt.DOAnchorPos(new Vector2(0,-height), duration).SetEase(Ease.OutExpo).OnComplete(() => {
			SlideDownAndStayDownDone(done);
		});
	}
	
	private void SlideDownAndStayDownDone(Action done)
	{
		done?.Invoke();
	}
	/// <summary>
	/// Uses _timing.slideUpDuration, and completion continues the chain into the cueTime wait.
	/// </summary>
	public void SlideUp() {
		(_elements.spriteContainer as RectTransform).DOAnchorPos(new Vector2(0,0), _timing.slideUpDuration).SetEase(Ease.OutExpo).OnComplete(SlideUpDone);
	}
	
	private void SlideUpDone() {
		// just do a wait then slide down
		RunFunctionAfterTime(_timing.cueTime, SlideDown);
	}
	
	public void SlideDown() {
		var rt = _elements.spriteContainer as RectTransform;
		var height = ImageHeight();
		rt.DOAnchorPos(new Vector2(0,-height), _timing.slideDownDuration).SetEase(Ease.OutExpo).OnComplete(SlideDownDone);
	}
	
	private void SlideDownDone() {
		HightlightDone();
	}
	
	private float ImageHeight() {
		return _elements.image.rectTransform.rect.height;
	}
	
	/**
	 * Delay Helper
	 */
	public void RunFunctionAfterTime(float timeInSeconds, Action callback){
		// Stops every coroutine on this tile's elements component, so a new wait cancels any
		// pending one.
		_elements.StopAllCoroutines();
		_elements.StartCoroutine(TimedCoroutine(timeInSeconds, callback));
	}
	
	/// <summary>
	/// Timeds the coroutine.
	/// </summary>
	/// <returns>The coroutine.</returns>
	/// <param name="timeInSeconds">90 is 90 sec</param>
	public IEnumerator TimedCoroutine(float timeInSeconds, Action callback) {
		// Based on scaled Time.time, so timeScale changes stretch the wait. A zero or negative
		// duration still waits one frame, because the loop yields before checking.
		float endTime = Time.time + timeInSeconds;
		do {
			yield return null;
		} while (Time.time < endTime);
		callback();
	}
	
}

/// <summary>
/// Per-tile config; a null sprite selects block mode, and both block colors default to magenta.
/// </summary>
public class EFMatCorsiStimulusItemViewConfig : ITaskViewConfig {
	public Sprite sprite;
	// Anonymous only
	public Color blockColor = Color.magenta;
	public Color blockActiveColor = Color.magenta;
	public float cueTime;
	public float slideUpDuration;
	public float slideDownDuration;
}
}
