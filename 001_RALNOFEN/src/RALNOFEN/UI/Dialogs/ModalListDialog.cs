using UnityEngine;

namespace RALNOFEN.UI.Dialogs
{
    // The modal list dialog of the app: set up hidden until a list is shown in it
    public class ModalListDialog : MonoBehaviour
    {
        public void Initialize()
        {
            gameObject.SetActive(false);
        }
    }
}
