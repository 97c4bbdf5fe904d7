/*
 * Title and Status read and write two Text components, creating a child Text object on first use
 * when a field is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RALNOFEN.MonoUtility
{
    // A panel that tells what a long operation is doing: a title and a status line
    public class StatusPanel : MonoBehaviour
    {
        [SerializeField] private Text titleText;
        [SerializeField] private Text statusText;

        public string Title
        {
            get => TextOf(ref titleText, "Title").text;
            set => TextOf(ref titleText, "Title").text = value;
        }

        public string Status
        {
            get => TextOf(ref statusText, "Status").text;
            set => TextOf(ref statusText, "Status").text = value;
        }

        /// <summary>
        /// The ref parameter stores the created Text back into the serialized field, so later calls
        /// reuse it rather than adding another child. SetParent with false keeps the new object's
        /// local transform.
        /// </summary>
        private Text TextOf(ref Text text, string name)
        {
            if (text == null)
            {
                var textObject = new GameObject(name, typeof(RectTransform));
                textObject.transform.SetParent(transform, false);
                text = textObject.AddComponent<Text>();
            }
            return text;
        }
    }
}
