/*
 * Scene references for one stimulus side. The label holds numbers, and the small or large image
 * group holds sprite items, chosen by isLarge.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;

namespace EFMatStroop {
  public class EFMatStroopStimulusItemViewElements : MonoBehaviour, ITaskViewElements {
    public Transform                                container;
    public Image                                    background;
    public Image                                    outline;
    /// <summary>
    /// Normal outline color, restored after every feedback.
    /// </summary>
    public Color                                    outlineColor;
    /// <summary>
    /// Outline color used only when the trial timed out.
    /// </summary>
    public Color                                    timeoutOutlineColor;
    public TMP_Text                                 label;
    public EFMatStroopStimulusImageGroup            smallImages;
    public EFMatStroopStimulusImageGroup            largeImages;
  }
}
