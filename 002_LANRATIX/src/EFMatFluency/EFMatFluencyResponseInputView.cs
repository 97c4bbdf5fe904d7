/*
 * Holds the answer being typed as text in a label. Each digit is appended as a character, and the
 * last one can be erased. The label's text is the only place the entry is stored.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using TaskPattern;
using TaskLudens;

namespace EFMatFluency
{
  public class EFMatFluencyResponseInputView : GeneralTaskView
  {
    public string LabelText {
      get { return _elements.label.text; }
      set { _elements.label.text = value; }
    }

    public int LabelLength {
      get { return LabelText.Length; }
    }

    private EFMatFluencyResponseInputViewElements _elements {
      get { return Elements as EFMatFluencyResponseInputViewElements; }
    }

    private EFMatFluencyResponseInputViewConfig _config {
      get { return Config as EFMatFluencyResponseInputViewConfig; }
    }

    public void AddDigit(int digit) {
      LabelText += digit.ToString();
    }

    public void RemoveLastDigit() {
      // There is nothing to erase when the label is empty, and Remove would throw on a negative
      // index.
      if (LabelLength < 1) {
        return;
      }

      LabelText = LabelText.Remove(LabelText.Length - 1, 1);
    }
  }
}
