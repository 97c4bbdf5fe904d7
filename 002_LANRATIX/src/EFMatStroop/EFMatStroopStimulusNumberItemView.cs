/*
 * Number stimulus view that adds the item's numValue as label text to the base presentation.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopStimulusNumberItemView : EFMatStroopStimulusItemView {
    private EFMatStroopStimulusItemViewElements _elements {
      get {
        return Elements as EFMatStroopStimulusItemViewElements;
      }
    }
    private EFMatStroopStimulusItemViewConfig _config {
      get {
        return Config as EFMatStroopStimulusItemViewConfig;
      }
    }

    protected override bool DoPresent() {
      base.DoPresent();
      _elements.label.gameObject.SetActive(true);
      _elements.label.text = _config.itemConfig.numValue.ToString();
      // Large items allow a font size up to 600; small items up to 200.
      _elements.label.fontSizeMax = _config.itemConfig.isLarge? 600: 200;
      return false;
    }
  }
}
