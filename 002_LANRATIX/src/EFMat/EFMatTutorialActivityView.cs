/*
 * Shows the tutorial container on present, logging the element references, and plays its sequences
 * through the base after logging. Sequence events are acknowledged at once.
 */
using System;
using TMPro;
using DG.Tweening;
using UnityEngine;
using ZENTANOR;

namespace EFMat{
    public class EFMatTutorialActivityView : EFMatTroActivityView, ITKeyframeSequenceEventDelegate {
        /// <summary>
        /// These fields are protected, so a subclass can hold an event and invoke the stored
        /// callback later through SequenceEventDone.
        /// </summary>
        protected TKeyframeSequenceEventNode _eventNode;
        protected Action<TKeyframeSequenceEventNode> _eventHandled;

		private EFMatTutorialActivityViewElements _elements => Elements as EFMatTutorialActivityViewElements;
        protected override bool DoPresent () {
			Debug.Log("[EFMatTutorialActivityView] DoPresent\n");
			Debug.Log($"_elements: {_elements}\n");
			Debug.Log($"Elements: {Elements}\n");
			// Throws when Elements is not EFMatTutorialActivityViewElements, since the cast then
			// yields null.
			_elements.container.gameObject.SetActive(true);
			return false;
		}

        protected override void PlaySequences () {
			Debug.Log("[EFMatTutorialActivityView] PlaySequences\n");
			base.PlaySequences();
		}

        public virtual void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node,
            Action<TKeyframeSequenceEventNode> eventHandled){
            _eventNode = node;
            _eventHandled = eventHandled;
            SequenceEventDone();
        }

        protected virtual void SequenceEventDone(){
            _eventHandled?.Invoke(_eventNode);
        }

    }
}
