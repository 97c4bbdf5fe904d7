/*
 * Shows and hides a widget with its optional scale and alpha tweens. Open activates it and replays
 * both tweens from the start. Close reverses them on a coroutine, waits for the slower one, then
 * deactivates the object and, by default, destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games {
	[RequireComponent(typeof(UIWidget))]
	public class GUIPopup : BaseComponent {

		protected TweenAlpha alphaTweener;
		protected TweenScale scaleTweener;
		
		protected override void Awake() {
			base.Awake();
			alphaTweener = GetComponent<TweenAlpha>();
			scaleTweener = GetComponent<TweenScale>();
		}

		public void Open() {
			gameObject.SetActive(true);
			if (scaleTweener){
				scaleTweener.PlayForward();
				scaleTweener.ResetToBeginning();
				scaleTweener.enabled = true;
			}
			if(alphaTweener)
			{
				alphaTweener.PlayForward();
				alphaTweener.ResetToBeginning();
				alphaTweener.enabled = true;								
			}			
		}

		public void Close(bool destroy = true) {
			StartCoroutine(_Close(destroy));
		}

		private IEnumerator _Close(bool destroy) {
			var wait = 0f;
			if (scaleTweener)
			{
				scaleTweener.PlayReverse();
				// Example: scale delay 0.1 plus duration 0.3, and alpha delay 0 plus duration 0.5,
				// give a 0.5 second wait.
				wait = Mathf.Max(wait, scaleTweener.delay + scaleTweener.duration);
			}
			if(alphaTweener)
			{
				alphaTweener.PlayReverse();
				wait = Mathf.Max(wait, alphaTweener.delay + alphaTweener.duration);				
			}
			
			yield return new WaitForSeconds(wait);
			gameObject.SetActive(false);
			if (destroy) {
				Destroy(gameObject);
			}
		}
	}
}
