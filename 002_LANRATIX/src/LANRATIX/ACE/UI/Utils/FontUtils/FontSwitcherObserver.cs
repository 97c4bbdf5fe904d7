/*
 * Scene-side hook that passes localization calls, and one call on Awake, on to the persistent
 * UILabelFontReloader, logging an error when no reloader exists.
 */
using UnityEngine;

namespace LANRATIX.ACE.UI.Utils.FontUtils
{
    public class FontSwitcherObserver : MonoBehaviour
    {
        void Awake()
        {
            OnLocalize();
        }

        public void OnLocalize()
        {
            if (UILabelFontReloader.Instance != null)
            {
                UILabelFontReloader.Instance.OnLocalize();
            }
            else
            {
                Debug.LogError("UILabel font switcher doesn't exists!");
            }
        }
    }
}
