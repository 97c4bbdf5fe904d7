/*
 * Changes the sprite and tint of a background Image whenever the TMP_Dropdown on the same
 * GameObject changes. Option 0 clears the sprite and uses the darker gray. Options 1 to 6 each
 * pick one of six serialized sprites and use the lighter gray. Any other index falls back to the
 * option-0 look and logs the value.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace NumericalStroop {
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
        /// Vector4 converts implicitly to Color; both fields are opaque grays with equal channels,
        /// and this one is the darker.
        /// </summary>
        private Color defaultBackgroundColor = new Vector4(0.2862745f, 0.2862745f, 0.2862745f, 1);
        /// <summary>
        /// Image.color multiplies the sprite's colors, so pictures show at about 59 percent
        /// brightness.
        /// </summary>
        private Color pictureBackgroundColor = new Vector4(0.5882353f, 0.5882353f, 0.5882353f, 1);

        private void Awake()
        {
            // Requires a TMP_Dropdown on this GameObject; without one, adding the listener throws.
            dropdown = GetComponent<TMP_Dropdown>();
            // The listener ignores the index passed by onValueChanged and rereads dropdown.value,
            // which already holds the new value.
            dropdown.onValueChanged.AddListener(delegate {
                HandleDropDownValueChange();
            });
        }

        void HandleDropDownValueChange()
        {
            switch (dropdown.value){
                case 0: //normal
                    // With a null sprite the Image draws a plain rectangle in background.color.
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
                // Reached for any index outside 0 to 6; for example, value 7 shows the default
                // gray and is logged.
                default:
                    background.sprite = null;
                    background.color = defaultBackgroundColor;
                    Debug.Log($"Dropdown value {dropdown.value} not found.");
                    break;
            }
        }
    }
}
