/*
 * Scripted tutorial screen that sets itself as event delegate on each keyframe sequence and acts
 * out named events on the stimulus elements. Press events light one side's outline for 0.5 s.
 * Number-set events replace all images with fixed slot patterns drawn from the stimulus set. Every
 * event ends in SequenceEventDone, which clears both outlines and reports the node handled so the
 * sequence goes on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZENTANOR;
using DG.Tweening;
using TaskPattern;
using EFMat;
using EFMatComparison;
using TMPro;

namespace EFMatStroop {
  public class EFMatStroopTutorialView : EFMatTutorialView, ITKeyframeSequenceEventDelegate {
    /// <summary>
    /// Node and callback of the current event, kept so the delayed finish can report it.
    /// </summary>
    private TKeyframeSequenceEventNode _eventNode;
    private Action<TKeyframeSequenceEventNode> _eventHandled;

    private EFMatStroopTutorialViewElements _elements {
      get {
        return Elements as EFMatStroopTutorialViewElements;
      }
    }

    protected override bool DoPresent() {
      _elements.container.gameObject.SetActive(true);
      return false;
    }
    
    public override void WillRunSequence(TKeyframeSequence sequence) {
      sequence.sequenceEventDelegate = this;
    }

    /// <summary>
    /// press-right lights side B's outline and press-left side A's, each finishing after 0.5 s. Any
    /// other event, including an unknown one, finishes at once.
    /// </summary>
    public void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled) {
      _eventNode = node;
      _eventHandled = eventHandled;
      if ("press-right" == node.eventName) {
        RunAfterDelay(0.5f, SequenceEventDone);
        _elements.stimulusViewElements.stimBViewElements.outline.gameObject.SetActive(true);
        return;

      } else if ("press-left" == node.eventName) {
        RunAfterDelay(0.5f, SequenceEventDone);
        _elements.stimulusViewElements.stimAViewElements.outline.gameObject.SetActive(true);
        return;
      }

      // Set 1 shows four small images on A (slots 0, 2, 4, 5) and three large on B (slots 1, 2,
      // 4). Set 2 shows three small on A (1, 3, 4) and four large on B (1, 3, 4, 5). Both use
      // image 0 of the stimulus set in each size.
      if ("numberset-1" == node.eventName) {
        // Clears every slot on both sides so no image from the earlier set stays visible.
        HideAllImages();
        EFMatStroopStimulusImageGroup group = _elements.stimulusViewElements.stimAViewElements.smallImages;
        EFMatComparisonStimulusSetItemSprite setItemSprite = _elements.stimulusSet.GetImage(false, 0) as EFMatComparisonStimulusSetItemSprite;
        group.container.gameObject.SetActive(true);
        ShowImage(group, 0, setItemSprite.sprite);
        ShowImage(group, 2, setItemSprite.sprite);
        ShowImage(group, 4, setItemSprite.sprite);
        ShowImage(group, 5, setItemSprite.sprite);
        group = _elements.stimulusViewElements.stimBViewElements.largeImages;
        setItemSprite = _elements.stimulusSet.GetImage(true, 0) as EFMatComparisonStimulusSetItemSprite;
        group.container.gameObject.SetActive(true);
        ShowImage(group, 1, setItemSprite.sprite);
        ShowImage(group, 2, setItemSprite.sprite);
        ShowImage(group, 4, setItemSprite.sprite);
      } else if ("numberset-2" == node.eventName) {
        HideAllImages();
        EFMatStroopStimulusImageGroup group = _elements.stimulusViewElements.stimAViewElements.smallImages;
        EFMatComparisonStimulusSetItemSprite setItemSprite = _elements.stimulusSet.GetImage(false, 0) as EFMatComparisonStimulusSetItemSprite;
        group.container.gameObject.SetActive(true);
        ShowImage(group, 1, setItemSprite.sprite);
        ShowImage(group, 3, setItemSprite.sprite);
        ShowImage(group, 4, setItemSprite.sprite);
        group = _elements.stimulusViewElements.stimBViewElements.largeImages;
        setItemSprite = _elements.stimulusSet.GetImage(true, 0) as EFMatComparisonStimulusSetItemSprite;
        group.container.gameObject.SetActive(true);
        ShowImage(group, 1, setItemSprite.sprite);
        ShowImage(group, 3, setItemSprite.sprite);
        ShowImage(group, 4, setItemSprite.sprite);
        ShowImage(group, 5, setItemSprite.sprite);
      }

      SequenceEventDone();
    }

    /// <summary>
    /// The index must lie within the group's image list, or the List indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void ShowImage(EFMatStroopStimulusImageGroup group, int index, Sprite sprite) {
      group.container.gameObject.SetActive(true);
      group.images[index].gameObject.SetActive(true);
      group.images[index].sprite = sprite;
    }

    private void HideAllImages() {
      HideImages(_elements.stimulusViewElements.stimAViewElements.smallImages);
      HideImages(_elements.stimulusViewElements.stimAViewElements.largeImages);
      HideImages(_elements.stimulusViewElements.stimBViewElements.smallImages);
      HideImages(_elements.stimulusViewElements.stimBViewElements.largeImages);
    }

    /// <summary>
    /// Leaves the group's container and every image slot inactive.
    /// </summary>
    private void HideImages(EFMatStroopStimulusImageGroup group) {
      group.container.gameObject.SetActive(true);
      foreach (Image image in group.images) {
        image.gameObject.SetActive(false);
      }
      group.container.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears both outlines whichever event ran, then reports the stored node.
    /// </summary>
    private void SequenceEventDone() {
      _elements.stimulusViewElements.stimAViewElements.outline.gameObject.SetActive(false);
      _elements.stimulusViewElements.stimBViewElements.outline.gameObject.SetActive(false);
      _eventHandled?.Invoke(_eventNode);
    }
  }
}
