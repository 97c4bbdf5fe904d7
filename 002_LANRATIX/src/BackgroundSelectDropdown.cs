/*
 * Swaps a UI background picture whenever the TMP_Dropdown on the same object changes. Awake finds
 * the dropdown and subscribes, and each change picks a sprite and tint from the dropdown index.
 * The handler is not run at subscription, so the scene's own background stays until the first
 * change.
 */
using RALNOFEN.Utility;
using E7.Introloop;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using RALNOFEN.Audio;
using DG.Tweening;

public class BackgroundSelectDropdown : MonoBehaviour
{
    [SerializeField] private Image background;
    [SerializeField] private Sprite room;
    [SerializeField] private Sprite sunset;
    [SerializeField] private Sprite sky;
    [SerializeField] private Sprite castle;
    [SerializeField] private Sprite fantasy;
    [SerializeField] private Sprite autumn;

    private TMP_Dropdown dropdown;
    /// <summary>
    /// Channels scaled from 0–255 down to 0–1: the plain grey is 73/255 ≈ 0.29, and the picture
    /// tint is 150/255 ≈ 0.59, which darkens any sprite it multiplies.
    /// </summary>
    private Color defaultBackgroundColor = new Vector4(73, 73, 73, 255) * (1 / 255f);
    private Color pictureBackgroundColor = new Vector4(150, 150, 150, 255) * (1 / 255f);

    private void Awake()
    {
        // Get a reference to dropdown component.
        dropdown = GetComponent<TMP_Dropdown>();

        // When the dropdown value is changed, make sure to call HandleDropDownValueChange method
        dropdown.onValueChanged.AddListener(a => HandleDropDownValueChange());
    }

    /// <summary>
    /// The listener's argument is ignored, and the index is read from dropdown.value instead. Index
    /// 0 clears the picture, and indexes 1–6 each map to one of the six sprites.
    /// </summary>
    private void HandleDropDownValueChange()
    {
        switch (dropdown.value)
        {
            case 0:
                background.sprite = null;
                background.color = defaultBackgroundColor;
                break;
            case 1:
                background.sprite = room;
                background.color = pictureBackgroundColor;
                break;
            case 2:
                background.sprite = sunset;
                background.color = pictureBackgroundColor;
                break;
            case 3:
                background.sprite = sky;
                background.color = pictureBackgroundColor;
                break;
            case 4:
                background.sprite = castle;
                background.color = pictureBackgroundColor;
                break;
            case 5:
                background.sprite = fantasy;
                background.color = pictureBackgroundColor;
                break;
            case 6:
                background.sprite = autumn;
                background.color = pictureBackgroundColor;
                break;
            // Any other index also clears the picture and logs it, rather than throwing.
            default:
                background.sprite = null;
                background.color = defaultBackgroundColor;
                Debug.Log($"Dropdown value {dropdown.value} not found.");
                break;
        }
    }
}
