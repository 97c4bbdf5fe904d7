/*
 * Response screen with two choice buttons and a submit button. Without submit mode, a choice
 * finishes the response at once. With useSubmit, a choice only records its index and outlines it,
 * and submit finishes with the latest recorded index. Finishing disables all buttons, hides the
 * outlines and submit, and passes the index to the base handler.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopResponseView : EFMatComparisonResponseView {
    private EFMatStroopResponseViewElements _elements {
      get {
        return Elements as EFMatStroopResponseViewElements;
      }
    }

    /// <summary>
    /// Recorded choice: 0 for A, 1 for B, -1 until a choice is made.
    /// </summary>
    int tapIndex = -1;

    /// <summary>
    /// Resets the choice and clears old listeners first, so repeated calls never stack handlers.
    /// The submit lambda reads tapIndex when clicked, not when added.
    /// </summary>
    protected override void AddListeners() {
      tapIndex = -1;
      RemoveListeners();
      _elements.responseA.button.onClick.AddListener(() => TappedButton(0));
      _elements.responseB.button.onClick.AddListener(() => TappedButton(1));
      _elements.button.onClick.AddListener(() => Done(tapIndex));

      EnableButtons(true);
    }

    protected override void RemoveListeners() {
      _elements.responseA.button.onClick.RemoveAllListeners();
      _elements.responseB.button.onClick.RemoveAllListeners();
      _elements.button.onClick.RemoveAllListeners();
      EnableButtons(false);
    }

    private void EnableButtons(bool enable) {
      _elements.responseA.button.enabled = enable;
      _elements.responseB.button.enabled = enable;
      _elements.button.enabled = enable;
    }

    protected override void TappedButton(int index) {
      tapIndex = index;
      if (_config.useSubmit) {
        if (0 == index) {
          _elements.outlineA.gameObject.SetActive(true);
          _elements.outlineB.gameObject.SetActive(false);
        } else {
          _elements.outlineA.gameObject.SetActive(false);
          _elements.outlineB.gameObject.SetActive(true);
        }
        return;
      }

      Done(index);
    }

    private void Done(int index) {
      // A submit with nothing chosen is ignored, and the buttons stay enabled.
      if (-1 == tapIndex) {
        return;
      }
      EnableButtons(false);
      TurnOffStims();
      base.TappedButton(index);
    }

    public int GetTappedIndex() {
      return tapIndex;
    }

    private void TurnOffStims() {
      _elements.outlineA.gameObject.SetActive(false);
      _elements.outlineB.gameObject.SetActive(false);
      _elements.button.gameObject.SetActive(false);
    }

    public void HandleTimeout() {
      Debug.Log("[EFMatStroopResponseView] HandleTimeout\n ");
      TurnOffStims();
    }
  }
}
