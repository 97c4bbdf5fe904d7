/*
 * Holds the quit button that QuitPanelView binds to.
 */
using UnityEngine;

using UnityEngine.UI;

namespace EFMat
{
    public class QuitPanelViewElements : MonoBehaviour
    {
        // elements
        public Button btnQuit;
    }
}
