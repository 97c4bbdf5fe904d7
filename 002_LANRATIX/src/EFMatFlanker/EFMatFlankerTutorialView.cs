/*
 * Animates the flanker tutorial by receiving keyframe sequence events and applying them directly
 * to the scene elements. Press events darken one response button and complete after 0.25 seconds.
 * The stimulus event fills all five slots with fixed sprites, and the highlight event tints the
 * target green. Every event ends in SequenceEventDone, which resets both buttons to white before
 * reporting the node to the sequence as handled.
 */
using System;
using EFMat;
using ZENTANOR;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFlanker
{
    public class EFMatFlankerTutorialView : EFMatTutorialView, ITKeyframeSequenceEventDelegate
    {
        private EFMatFlankerTutorialViewElements _elements => Elements as EFMatFlankerTutorialViewElements;
        private TKeyframeSequenceEventNode _eventNode;
        /// <summary>
        /// Kept so that SequenceEventDone, which may run after a delay, reports the right node.
        /// </summary>
        private Action<TKeyframeSequenceEventNode> _eventHandled;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            return false;
        }

        public override void WillRunSequence(TKeyframeSequence sequence)
        {
            sequence.sequenceEventDelegate = this;
        }

        public void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
        {
            _eventNode = node;
            _eventHandled = eventHandled;

            if ("press-left" == node.eventName)
            {
                // Completion is scheduled 0.25 seconds out, and the darkened button stays that way
                // until SequenceEventDone resets it.
                RunAfterDelay(0.25f, SequenceEventDone);

                ButtonColor(_elements.responseViewElements.responseA.button, true);
                return;
            }

            if ("press-right" == node.eventName)
            {
                RunAfterDelay(0.25f, SequenceEventDone);

                ButtonColor(_elements.responseViewElements.responseB.button, true);
                return;
            }

            if ("stims-1" == node.eventName)
            {
                // Takes item 0 from each of the stimulus set's two image groups.
                EFMatCongruencyStimulusSetItemSprite setItemLeft = _elements.stimulusSet.GetImage(false, 0) as EFMatCongruencyStimulusSetItemSprite;
                EFMatCongruencyStimulusSetItemSprite setItemRight = _elements.stimulusSet.GetImage(true, 0) as EFMatCongruencyStimulusSetItemSprite;

                // A1 and B1 get the sprite from the true group; A2, the target and B2 get the
                // sprite from the false group.
                SetImage(_elements.stimulusViewElements.distractorA1, setItemRight.sprite);
                SetImage(_elements.stimulusViewElements.distractorA2, setItemLeft.sprite);
                SetImage(_elements.stimulusViewElements.target, setItemLeft.sprite);
                SetImage(_elements.stimulusViewElements.distractorB1, setItemRight.sprite);
                SetImage(_elements.stimulusViewElements.distractorB2, setItemLeft.sprite);

                // Resets the target tint so that a green highlight from an earlier event does not
                // carry over.
                _elements.stimulusViewElements.target.image.color = Color.white;
                SequenceEventDone();
                return;
            }

            if ("highlight-target" ==  node.eventName) {
                _elements.stimulusViewElements.target.image.color = Color.green;

                SequenceEventDone();
                return;
            }

            SequenceEventDone();
        }

        /// <summary>
        /// Subtracted from each white channel for the pressed tint, so 1 - 0.65 leaves 0.35.
        /// </summary>
        float _darkenAmount = 0.65f;
        public void ButtonColor(Button button, bool selected)
        {
            Color normalColor = Color.white;

            Color selectedColor = (selected) ?
                new Color(normalColor.r - _darkenAmount, normalColor.g - _darkenAmount, normalColor.b - _darkenAmount)
                : normalColor;

            button.image.color = selectedColor;
        }

        private void SetImage(EFMatFlankerStimulusItemViewElements imageElements, Sprite sprite)
        {
            // Also activates the slot, since its container may be hidden.
            imageElements.container.gameObject.SetActive(true);
            imageElements.image.sprite = sprite;
        }

        private void SequenceEventDone() {
            // Both buttons go back to white, so a press tint lasts only until its event is
            // handled.
            ButtonColor(_elements.responseViewElements.responseA.button, false);
            ButtonColor(_elements.responseViewElements.responseB.button, false);

            _eventHandled?.Invoke(_eventNode);
        }
    }
}
