/*
 * Swaps the image and tint of a serialized UI background whenever the TMP_Dropdown on the same
 * GameObject changes. Awake caches the dropdown and subscribes. Each change reads dropdown.value:
 * index 0 gives a plain grey fill, and indices 1 through 6 give the six serialized sprites in
 * field order.
 */
using UnityEngine;
using TMPro;

namespace EFMatNumberLine
{
    // This class mutates the NumberLine background
    // Meant to be temporary
    public class BackgroundSelectDropdown : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Image background;
        [SerializeField]
        private Sprite room;
        [SerializeField]
        private Sprite sunset;
        [SerializeField]
        private Sprite sky;
        [SerializeField]
        private Sprite castle;
        [SerializeField]
        private Sprite fantasy;
        [SerializeField]
        private Sprite autumn;
        
        /// <summary>
        /// Found in Awake with GetComponent, so the GameObject must carry a TMP_Dropdown or Awake
        /// throws when it adds the listener.
        /// </summary>
        private TMP_Dropdown dropdown;

        /// <summary>
        /// Opaque grey with each channel at 73/255, used when no sprite is shown. The picture tint
        /// is 150/255 per channel, and because an Image multiplies its sprite by its color, sprites
        /// are drawn darker than their source.
        /// </summary>
        Color defaultBackgroundColor = new Vector4(73f/255f, 73f/255f, 73f/255f, 1);
        Color pictureBackgroundColor = new Vector4(150f/255f, 150f/255f, 150f/255f, 1);

        private void Awake()
        {
            dropdown = GetComponent<TMP_Dropdown>();
            // The lambda ignores the index argument, and the handler reads dropdown.value
            // directly.
            dropdown.onValueChanged.AddListener(a => HandleDropDownValueChange());
        }

        void HandleDropDownValueChange()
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
                // Options past index 6 clear the sprite like option 0 and also log the unmatched
                // value.
                default:
                    background.sprite = null;
                    background.color = defaultBackgroundColor;
                    Debug.Log($"Dropdown value {dropdown.value} not found.");
                    break;
            }
        }
    }
}
