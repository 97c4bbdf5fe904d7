/*
 * Wraps the ConfirmDialog on the same object and relabels its button on each open: the first open
 * after SetMode shows a practice or real-game start label, and every later open shows a continue
 * label. Each public method calls Setup first, so it works even if it is called before Awake has
 * fetched the dialog.
 */
using LANRATIX.ACE.Games.Common;
using UnityEngine;

namespace LANRATIX.ACE.Games {
    public class GameInstructions : LANRATIX.ACE.Core.BaseComponent, IGameInstructions, IConfirmDialog {
        IConfirmDialog _confirmDialog;
        bool _practice;
        int _openCounter;

        public void SetDescription(string i18NKey) {
            Setup();
            _confirmDialog.SetDescription(i18NKey);
        }

        /// <summary>
        /// Zeroing the counter makes the next Open show the start label again.
        /// </summary>
        public void SetMode(bool practice) {
            _practice = practice;
            _openCounter = 0;
        }

        public bool Confirmed() {
            Setup();
            return _confirmDialog.Confirmed();
        }

        public System.Collections.IEnumerator Wait() {
            Setup();
            return _confirmDialog.Wait();
        }

        /// <summary>
        /// Runs after the dialog opens and reads _openCounter before incrementing it, so open 0
        /// gets a start key and opens 1, 2 and so on get the continue key. OnLocalize is sent so
        /// the label refreshes with the new term straight away.
        /// </summary>
        void _setBtnLabel() {
            var i18nKey = _openCounter == 0 ? (_practice ? "Games_InstructionsPracticeGameStartBtn":"Games_InstructionsRealGameStartBtn") : "Games_InstructionsContinueBtn";
            var label = transform.Find("ContinueBtn/Label").GetComponent<I2.Loc.Localize>();
            label.SetTerm(i18nKey);
            label.SendMessage("OnLocalize", false, SendMessageOptions.DontRequireReceiver);
            _openCounter++;
        }

        public void Open(string i18NKey) {
            Setup();
            _confirmDialog.Open(i18NKey);
            _setBtnLabel();
        }

        public void Open() {
            Setup();
            _confirmDialog.Open();
            _setBtnLabel();
        }

        /// <summary>
        /// The dialog is fetched only once, and the counter is zeroed at that same moment.
        /// </summary>
        void Setup() {
            if (_confirmDialog == null) {
                _confirmDialog = GetComponent<ConfirmDialog>();
                _openCounter = 0;
            }
        }

        protected override void Awake() {
            base.Awake();

            Setup();
        }

        public void Open(string i18nKey, params string[] parameters) {
            Setup();
            _confirmDialog.Open(i18nKey, parameters);
            _setBtnLabel();
        }
    }
}
