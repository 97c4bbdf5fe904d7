/*
 * Opens the url field through Application.OpenURL whenever the Button on the same GameObject is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RALNOFEN.NexusSpace
{
	[RequireComponent(typeof(Button))]
    public class TextWebLink : MonoBehaviour
    {
        public string url;

        // Use this for initialization
        void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => Application.OpenURL(url));
        }
    }

}
