/*
 * Runs the mock trial as a tutorial driven by keyframe sequences. Sequences start only after the
 * info panel's done tap, which plays the info-out animation and then the sequences. Each sequence
 * sends its events back here, where named events show bubbles, press hints or number sets on the
 * trial view. Every event ends in SequenceEventDone, and when all sequences finish the view
 * completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using ZENTANOR;

namespace EFMatStroop {
  public class EFMatStroopMockTrialTutorialActivityView : EFMat.MockTrialActivityView {
    private Dictionary<string, string> _messagges;

    private EFMat.MockTrialActivityViewElements _elements {
      get {
        return Elements as EFMat.MockTrialActivityViewElements;
      }
    }

    private EFMatStroopMockTrialView _trialView {
      get {
        return MockTrialView as EFMatStroopMockTrialView;
      }
    }

    /// <summary>
    /// Left empty so sequences wait for TappedInfoDone instead of starting with the view.
    /// </summary>
    protected override void StartSequences() {
      // logic to not start
    }

    protected override void SetInfoDoneAction() {
      InfoView?.SetDoneAction(TappedInfoDone);
    }

    private void TappedInfoDone() {
      PlayInfoOutSequence();
      PlaySequences();
    }

    protected override void OnMockTrialDone() {
      
    }

    protected override void DoPlaySequencesDone() {
      ViewDone();
    }

    public override void WillRunSequence(TKeyframeSequence sequence) {
      sequence.sequenceEventDelegate = this;
    }
    public override void SequenceEvent(
      TKeyframeSequence sequence,
      TKeyframeSequenceEventNode node,
      Action<TKeyframeSequenceEventNode> eventHandled) {
      _eventNode = node;
      _eventHandled = eventHandled;

      // Bubble events finish at once. Press events keep their hint up for 0.5 s before finishing.
      // Any other name, including an unknown one, finishes immediately.
      if (ShowNFOBubble(node.eventName)) {
        SequenceEventDone();
        return;
      }

      if ("press-right" == node.eventName) {
        RunAfterDelay(0.5f, SequenceEventDone);
        _trialView.ShowPressRight();
        return;
      }

      if ("press-left" == node.eventName) {
        RunAfterDelay(0.5f, SequenceEventDone);
        _trialView.ShowPressLeft();
        return;
      }

      if ("numberset-1" == node.eventName) {
        _trialView.ShowNumberSet1();

      } else if ("numberset-2" == node.eventName) {
        _trialView.ShowNumberSet2();
      }

      SequenceEventDone();
    }

    /// <summary>
    /// Clears presses before reporting the stored node as handled.
    /// </summary>
    protected override void SequenceEventDone() {
      _trialView.ResetPresses();
      _eventHandled?.Invoke(_eventNode);
    }

    /// <summary>
    /// Builds the table on first use. A key with no entry comes back unchanged: "no1" gives "Not
    /// more", but "maybe" gives "maybe".
    /// </summary>
    protected override string BubbleMessageWithKey(string key) {
      CreateMessages();
      if (!_messagges.ContainsKey(key)) {
        return key;
      }
      return _messagges[key];
    }

    private void CreateMessages() {
      if (_messagges != null) {
        return;
      }
      _messagges = new Dictionary<string, string>();
      _messagges.Add("no1", "Not more");
      _messagges.Add("yes1", "More!");
    }
  }
}
