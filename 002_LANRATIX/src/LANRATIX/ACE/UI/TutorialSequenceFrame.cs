/*
 * Drives one tutorial slide. Entering the slide re-enables its voiceover, resets or restarts the
 * listed components, and, when configured, shows a replay button after nextButtonWait seconds. The
 * button is built in Start from a Resources prefab, anchored to the tutorial background and
 * hidden; pressing it re-enters the slide at the stored frame index. ResetSequence prepares the
 * slide to be left: it disables the voiceover and rewinds the tweeners to restore. Awake must load
 * the prefab before Start creates the button.
 */
using System.Collections;
using System.Linq;
using LANRATIX.ACE.ACE.Scripts.Core;
using LANRATIX.ACE.Core.Sounds;
using LANRATIX.ACE.Games.Common;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
    /// <summary>
    /// Extension of the <code>BasicSequenceFrame</code> to perform aditional tasks on game tutorials.
    /// The assumption is that these components are sisters with NGUI components in the same GameObject
    /// </summary>
    [RequireComponent(typeof(UIRect))]
    public class TutorialSequenceFrame : BasicSequenceFrame
    {
        /// <summary>
        /// Show replay button after sequence completion?
        /// </summary>
        [SerializeField]
        protected bool ShowReplayButtonAtFinish;

        /// <summary>
        /// Components to be restored when replaying slide
        /// </summary>
        [SerializeField]
        protected MonoBehaviour[] ComponentsToReset;

        [SerializeField]
        private bool executeOnDesktop = true;

        [SerializeField]
        protected UITweener[] ElementsToRestore = new UITweener[0];

        public bool ExecuteOnDesktop => executeOnDesktop;

        private GameObject _replayButtonPrefab;
        private BasicButton _replayButton;
        /// <summary>
        /// Stays -1 until EnterOnSequence stores an index, and replay reuses that value.
        /// </summary>
        private int _currentFrameIndex = -1;

        protected override void Awake()
        {
            base.Awake();

            _replayButtonPrefab = Resources.Load<GameObject>("Games/Generic/ReplaySlideButton");
        }

        protected override void Start()
        {
            base.Start();

            // The button is created only once and hidden until the entry coroutine reveals it
            // after its wait.
            if (_replayButton == null && ShowReplayButtonAtFinish)
            {
                CreateReplayButton();
                _replayButton.SetVisible(false);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Detaches the handler added in CreateReplayButton.
            if (_replayButton != null)
                _replayButton.Pressed -= OnReplayButtonPressed;
        }

        /// <summary>
        /// Reset all elements and play enter animation
        /// </summary>
        /// <returns></returns>
        IEnumerator _EnterOnSequence(int frameIndex)
        {
            // The base method is called directly because calling the override here would start
            // this coroutine again, without end.
            base.EnterOnSequence(frameIndex);

            // Re-enable sound trigger
            var sound = gameObject.GetComponent<VoiceoverSpec>();
            if (sound != null)
                sound.enabled = true;
            
            // Each entry gets the first rule that fits: an IResettable is reset, a UITweener
            // restarts with Begin, and anything else is enabled. Null entries are skipped, and a
            // component that is both IResettable and a tweener is only reset.
            foreach (var sequenceComponent in ComponentsToReset)
            {
                if (sequenceComponent == null) continue;

                var resettable = sequenceComponent as IResettable;
                if (resettable != null)
                {
                    resettable.Reset();
                    continue;
                }

                var tween = sequenceComponent as UITweener;
                if (tween != null)
                {
                    tween.Begin();
                    continue;
                }

                // By default, turn on the component
                sequenceComponent.enabled = true;
            }
            
            // Without a replay button the coroutine ends here. Otherwise it waits nextButtonWait
            // seconds when that is positive, then shows the button.
            if (!ShowReplayButtonAtFinish) yield break;
            {
                if (nextButtonWait > 0)
                    yield return new WaitForSeconds(nextButtonWait);

                _replayButton.SetVisible(true);
            }
        }

        /// <summary>
        /// Adds the prefab as a child of this slide, takes its BasicButton, and anchors the
        /// button's widget to the Background of the GameTutorial under the root, inactive ones
        /// included. It then subscribes the replay handler.
        /// </summary>
        private void CreateReplayButton()
        {
            var replayObj = NGUITools.AddChild(gameObject, _replayButtonPrefab);

            _replayButton = replayObj.GetComponent<BasicButton>();

            var widget = _replayButton.GetComponent<UIWidget>();

            var tutorial = transform.root.GetComponentInChildren<GameTutorial>(true);
            var background = tutorial.transform.Find("Background");
            widget.SetAnchor(background);

            _replayButton.Pressed += OnReplayButtonPressed;
        }

        /// <summary>
        /// Editor helper that merges the current list with each IResettable and UITweener on this
        /// object and its children, inactive ones included. Union drops duplicates, so running it
        /// twice adds nothing.
        /// </summary>
        [ContextMenu("Collect resettable objects in the slide")]
        private void CollectResettableObjects()
        {
            var uiTweeners = GetComponentsInChildren<UITweener>(true);
            var parentsToReset = GetComponentsInChildren<IResettable>(true).Cast<MonoBehaviour>().ToArray();

            if (ComponentsToReset == null)
                ComponentsToReset = new UITweener[0];

            ComponentsToReset = ComponentsToReset
                .Union(parentsToReset)
                .Union(uiTweeners)
                .ToArray();
        }

        /// <summary>
        /// Hides the button and re-enters the slide at the index stored by the last
        /// EnterOnSequence, which also restarts the button's delayed reveal.
        /// </summary>
        void OnReplayButtonPressed(IBasicButton basicButton)
        {
            _replayButton.SetVisible(false);
            EnterOnSequence(_currentFrameIndex);
        }

        /// <summary>
        /// Stores the index for replay, then runs the entry as a coroutine so the replay button can
        /// appear after a delay.
        /// </summary>
        public override void EnterOnSequence(int frameIndex)
        {
            _currentFrameIndex = frameIndex;
            StartCoroutine(_EnterOnSequence(frameIndex));
        }

        /// <summary>
        /// Only ElementsToRestore are rewound here. ComponentsToReset are left alone until the next
        /// entry restores them.
        /// </summary>
        public void ResetSequence()
        {
            // Turn off sound trigger
            var sound = gameObject.GetComponent<VoiceoverSpec>();
            if (sound != null)
                sound.enabled = false;


            // Execute the appropriate actions
            foreach (var sequenceComponent in ElementsToRestore)
            {
                sequenceComponent.ResetToBeginning();
            }
        }
    }
}
