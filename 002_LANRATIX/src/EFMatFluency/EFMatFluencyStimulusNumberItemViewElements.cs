/*
 * Scene references for one equation slot: container, text label and platform image.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyStimulusNumberItemViewElements: MonoBehaviour, ITaskViewElements
  {
    public Transform container;
    public TMP_Text label;
    public Image platform;
  }
}
