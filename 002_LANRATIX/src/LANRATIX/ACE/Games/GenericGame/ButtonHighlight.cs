/*
 * Draws attention to a target button. After a delay it raises OnStartAnimation, then repeatedly
 * replays the highlight sprite's tweeners and briefly shows the button as pressed. The widget is
 * anchored to the target so the highlight follows it. ActivateButtonFeedback and Reset both
 * restart the sequence from the beginning.
 */
using System.Collections;
using LANRATIX.ACE.ACE.Scripts.Core;
using LANRATIX.ACE.Core;
using UnityEngine;
using UnityEngine.Events;

namespace LANRATIX.ACE.Games.GenericGame
{
    [RequireComponent(typeof(UIWidget))]
    public class ButtonHighlight : BaseComponent, IResettable
    {
        [SerializeField]
        protected float StartAtDelay = 2f;
        [SerializeField]
        protected float Duration = 0.5f;
        [SerializeField]
        protected int Loops = 3;
        [SerializeField]
        protected float LoopDelay = 0.5f;
        [SerializeField]
        protected float PressDuration = 0.3f;
        
        [SerializeField]
        protected UIButton Target;
        [SerializeField]
        protected UISprite SmallHighlightSprite;
                
        public UnityEvent OnStartAnimation;

        private UIWidget _widget;

        private UITweener[] _smallHighlightTweeners;
        
        
        

        protected override void Awake()
        {
            base.Awake();

            _smallHighlightTweeners = SmallHighlightSprite.GetComponents<UITweener>();

            SmallHighlightSprite.alpha = 0;
            
            foreach (var tweener in _smallHighlightTweeners)
            {
                // Tweens follow Time.timeScale, like the WaitForSeconds waits below.
                tweener.ignoreTimeScale = false;
                tweener.style = UITweener.Style.Once;
                // Each tweener's own delay and duration act as fractions of Duration; for example,
                // 0.8 times 0.5 gives 0.4 seconds.
                tweener.delay *= Duration;
                tweener.duration *= Duration;
                // Disabled until _Start plays them, so nothing animates on load.
                tweener.enabled = false;
            }

            _widget = GetComponent<UIWidget>();
        }

        protected override void Start()
        {
            base.Start();

            // Zero offsets on every side make the widget cover the target exactly, and the anchors
            // are refreshed every frame.
            _widget.SetAnchor(Target.gameObject, 0, 0, 0, 0);
            _widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
        }

        private IEnumerator _Start()
        {
            SmallHighlightSprite.alpha = 0;

            yield return new WaitForSeconds(StartAtDelay);
            
            OnStartAnimation.Invoke();
            
            // With the defaults this takes 2 seconds plus three loops of 0.5 + 0.5, about 5
            // seconds in total.
            for (int i = 0; i < Loops; i++)
            {
                foreach (var tweener in _smallHighlightTweeners)
                {
                    tweener.PlayForward();
                    tweener.ResetToBeginning();
                }
                // Runs alongside the loop; with the defaults, the 0.3 second press ends within the
                // 0.5 second tween time.
                StartCoroutine(_SimulatePress());
                yield return new WaitForSeconds(Duration);
                yield return new WaitForSeconds(LoopDelay);
            }
        }

        public void ActivateButtonFeedback()
        {
            // Stops every coroutine on this component before restarting, so two sequences never
            // overlap.
            StopAllCoroutines();
            StartCoroutine(_Start());
        }

        private IEnumerator _SimulatePress()
        {
            Target.SetState(UIButtonColor.State.Pressed, false);
            yield return new WaitForSeconds(PressDuration);
            Target.SetState(UIButtonColor.State.Normal, false);
        }

        public void Reset()
        {
            StopAllCoroutines();
            StartCoroutine(_Start());
        }
    }
}
