/*
 * Wraps one label slot of the equation. It reads and writes the label text and shows or hides the
 * slot's container.
 */
using UnityEngine;

using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyStimulusNumberItemView : GeneralTaskView
  {
    /// <summary>
    /// Exposes the slot's container so callers can move that scene object.
    /// </summary>
    public Transform transform { get { return _elements.container; } }

    private EFMatFluencyStimulusNumberItemViewElements _elements { get { return Elements as EFMatFluencyStimulusNumberItemViewElements; } }
    private EFMatFluencyStimulusNumberItemViewConfig _config { get { return Config as EFMatFluencyStimulusNumberItemViewConfig; } }

    public void SetLabelText(string label) {
      _elements.label.text = label;
    }

    public string GetLabelText() {
      return _elements.label.text;
    }

    public void Show() {
      _elements.container.gameObject.SetActive(true);
    }

    public void Hide() {
      _elements.container.gameObject.SetActive(false);
    }
  }
}
