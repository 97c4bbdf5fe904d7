/*
 * A dialog-sequence frame with no next or back button that waits for the player to open a game.
 * Entering it activates the parent bubble's game buttons and subscribes to each button's
 * OnGameOpened. The first game opened unsubscribes from all buttons and moves the sequence on, and
 * destroying the frame also unsubscribes.
 */
using LANRATIX.ACE.UI;

namespace LANRATIX.ACE.GamesMap {
    public class WaitForGameFrame : LANRATIX.ACE.Core.BaseComponent, ISequenceFrame {
        FaradayTextBubble _speechBubble;
        DialogSequence _dialogSequence;

        public bool ShowNextButton => false;

        public bool ShowBackButton => false;

        public float NextButtonWait => -1f;


        protected override void Awake() {
            base.Awake();

            _speechBubble = GetComponentInParent<FaradayTextBubble>();
            _dialogSequence = GetComponentInParent<DialogSequence>();
        }

        public void EnterOnSequence(int frameIndex) {
            _speechBubble.ActivateGameButtons();
            foreach (var buttons in _speechBubble.GameButtons) {
                buttons.OnGameOpened += GameButtonOnOnGameOpened;
            }
        }

        private void GameButtonOnOnGameOpened(string gameName) {
            // Unsubscribing before GoNext means later game openings cannot advance the sequence
            // again.
            ClearCallbacks();
            _dialogSequence.GoNext();
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            ClearCallbacks();
        }

        void ClearCallbacks() {
            foreach (var buttons in _speechBubble.GameButtons) {
                buttons.OnGameOpened -= GameButtonOnOnGameOpened;
            }
        }
    }
}
