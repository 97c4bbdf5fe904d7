/*
 * Scripted tutorial view. WillRunSequence registers the view as the sequence's event delegate, and
 * SequenceEvent then handles named keyframe events. Those events set the stimulus sprite, color
 * and label, lay out the response buttons, and simulate presses by darkening a button for 0.25
 * seconds. Every event, known or not, ends in SequenceEventDone, which restores both button colors
 * and reports the node back so the sequence can continue. Sprites and colors are always the first
 * entry of set A or B in the shared stimulus set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZENTANOR;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchTutorialView : EFMatTutorialView, ITKeyframeSequenceEventDelegate {
        /// <summary>
        /// The node and callback are stored so a delayed completion can report them. A new event
        /// arriving within the 0.25-second delay replaces them.
        /// </summary>
        private TKeyframeSequenceEventNode _eventNode;
        private Action<TKeyframeSequenceEventNode> _eventHandled;

        private EFMatRuleSwitchTutorialViewElements _elements {
        	get { return this.Elements as EFMatRuleSwitchTutorialViewElements; }
        }
        private float _darkenAmount = .65f;

        protected override bool DoPresent()
        {
        	_elements.container.gameObject.SetActive(true);

            return false;
        }

        public override void WillRunSequence(TKeyframeSequence sequence) {
            sequence.sequenceEventDelegate = this;
        }

        public void SequenceEvent(TKeyframeSequence sequence ,TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled) {
            this._eventNode = node;
            this._eventHandled = eventHandled;

            // Simulated press: darkens A, then completes after 0.25 seconds, when
            // SequenceEventDone restores its color.
            if ("press-left" == node.eventName) {
            	ImageColor(_elements.responseViewElements.responseA.image, ColorA(), true);
                RunAfterDelay(0.25f, SequenceEventDone);
            } else if ("press-right" == node.eventName) {
            	ImageColor(_elements.responseViewElements.responseB.image, ColorB(), true);
                RunAfterDelay(0.25f, SequenceEventDone);
            } else if ("stims-1" == node.eventName) {
            	// Shows the set-A first shape in color A labeled "Shape", then completes
            	// immediately.
            	_elements.stimulusViewElements.stimViewElements.image.sprite = this.Circle();
            	_elements.stimulusViewElements.stimViewElements.image.color = this.ColorA();
            	_elements.stimulusViewElements.stimViewElements.label.color = Color.white;
            	_elements.stimulusViewElements.stimViewElements.label.text = "Shape";
            	SetResponses();
                SequenceEventDone();
            } else if ("stims-2" == node.eventName) {
            	// Same image as stims-1, but labeled "Color".
            	_elements.stimulusViewElements.stimViewElements.image.sprite = this.Circle();
            	_elements.stimulusViewElements.stimViewElements.image.color = this.ColorA();
            	_elements.stimulusViewElements.stimViewElements.label.color = Color.white;
            	_elements.stimulusViewElements.stimViewElements.label.text = "Color";
            	SetResponses();
                SequenceEventDone();
            } else if ("highlight-target" == node.eventName) {
            	// Turns the label green to draw attention; other elements are unchanged.
            	_elements.stimulusViewElements.stimViewElements.label.color = Color.green;
                SequenceEventDone();
            } else
                SequenceEventDone();
        }

        /// <summary>
        /// Button A gets the set-B shape in color A, and button B gets the set-A shape in color B.
        /// </summary>
        private void SetResponses() {
        	_elements.responseViewElements.responseA.image.sprite = this.Square();
        	_elements.responseViewElements.responseA.image.color = this.ColorA();
        	_elements.responseViewElements.responseB.image.sprite = this.Circle();
        	_elements.responseViewElements.responseB.image.color = this.ColorB();
        }

        private Sprite Circle() {
        	return this.Shape(true);
        }

        private Sprite Square() {
        	return this.Shape(false);
        }

        /// <summary>
        /// Circle passes true and Square false; both always use entry 0 of the chosen shape set.
        /// </summary>
        private Sprite Shape(bool isA) {
        	int indexOfShape = 0;
        	var item = _elements.stimulusSet.GetShape(isA, indexOfShape);
        	return (item as EFMatCongruencyStimulusSetItemSprite).sprite;
        }

        private Color ColorA() {
        	int indexOfColor = 0;
        	IEFMatCongruencyStimulusSetItemColor item = this._elements.stimulusSet.GetColor(true, indexOfColor) as IEFMatCongruencyStimulusSetItemColor;
    		return item.color;
        }

        private Color ColorB() {
        	int indexOfColor = 0;
        	IEFMatCongruencyStimulusSetItemColor item = _elements.stimulusSet.GetColor(false, indexOfColor) as IEFMatCongruencyStimulusSetItemColor;
    		return item.color;
        }

        /// <summary>
        /// When selected, 0.65 is subtracted from each channel. For example, (0.9, 0.8, 0.7)
        /// becomes (0.25, 0.15, 0.05) with alpha 1.
        /// </summary>
        public void ImageColor(Image image, Color baseColor, bool selected) {
            Color originalColor = baseColor;
            Color highlightColor;
            if (selected) {
                highlightColor = new Color(originalColor.r - _darkenAmount, originalColor.g - _darkenAmount, originalColor.b - _darkenAmount);
            } else {
                highlightColor = originalColor;
            }
            image.color = highlightColor;
        }

        private void SequenceEventDone() {
        	// Both buttons are reset after every event, not only after press events.
        	ImageColor(_elements.responseViewElements.responseA.image, ColorA(), false);
            ImageColor(_elements.responseViewElements.responseB.image, ColorB(), false);

        	this._eventHandled?.Invoke(this._eventNode);
        }
	}
}
