/*
 * Asks once whether the device has a touchscreen. The popup tween plays forward only when nothing
 * is stored under "Screen" and the device is not handheld. Either answer stores "True" or "False"
 * under that key and plays the tween in reverse to hide the popup.
 */
using UnityEngine;

namespace LANRATIX.ACE.GamesMap {
    public class PopupTouchScreen : LANRATIX.ACE.Core.BaseComponent {
        UITweener _uiTweener;

        protected override void Start() {
            base.Start();

            _uiTweener = GetComponentInChildren<UITweener>();
            if (PlayerPrefs.HasKey("Screen") || SystemInfo.deviceType == UnityEngine.DeviceType.Handheld) {
                Deactivate();
            }
            else {
                Activate();
            }
        }


        public void YesAnswer() {
            Answer(true);
        }

        public void NotAnswer() {
            Answer(false);
        }

        void Activate() {
            _uiTweener.SendMessage("PlayForward");
        }

        void Deactivate() {
            _uiTweener.SendMessage("PlayReverse");
        }

        void Answer(bool HasTouchScreen) {
            PlayerPrefs.SetString("Screen", HasTouchScreen.ToString());
            Deactivate();
        }
    }
}
