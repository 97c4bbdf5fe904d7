/*
 * Shows the splash container and waits for the start button. A tap plays the out transition and,
 * once it finishes, reports the view as done. Keyframe sequence events are acknowledged at once
 * with no further work.
 */
using System;
using ZENTANOR;
using UnityEngine;
using TMPro;

namespace EFMat{
    public class EFMatSplashActivityView : EFMatTroActivityView, ITKeyframeSequenceEventDelegate{

        private TKeyframeSequenceEventNode _eventNode;
        private Action<TKeyframeSequenceEventNode> _eventHandled;
		private EFMatSplashActivityViewElements _elements => Elements as EFMatSplashActivityViewElements;
        protected override bool DoPresent () {
			_elements.container.gameObject.SetActive(true);
			return false;
		}

		protected override void AddListeners () {
            // Removing first keeps one TappedStart registration on the start button.
            RemoveListeners();
			_elements.startButton.onClick.AddListener(TappedStart);
		}

		protected override void RemoveListeners () {
			_elements.startButton.onClick.RemoveAllListeners();
		}

		protected virtual void TappedStart () {
			Debug.Log ("[EFMatSplashActivityView] TappedStart\n");
            PlayOutSequence();
		}
		
        protected override void PlayOutSequence () {
			PlaySequenceWithId (_elements.transitionSequences, "out", PlayOutDone);
		}

        private void PlayOutDone(){
			Debug.Log ("[EFMatSplashActivityView] PlayOutDone\n");
			ViewDone();
        }

		// ITKeyframeSequenceEventDelegate
        public void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled) {
            // The node and callback are stored and then handed back at once, so a sequence never
            // waits on this view.
            _eventNode = node;
            _eventHandled = eventHandled;
            SequenceEventDone();
        }

        private void SequenceEventDone(){
            _eventHandled?.Invoke(_eventNode);
        }
    }
}
