/*
 * A stage where the player reports which finger they use: ReportIndex raises OnReported with true
 * and ReportThumb with false, and both then finish the stage. Normally, finishing advances the
 * game scene and plays the tweeners in reverse before hiding the object. After
 * CallOnceWithoutFinishStage, the next finish only hides it.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games.Common
{
    public class DigitSelfReport : GameStage
    {
        public event Action<bool> OnReported;

        [SerializeField] private UITweener[] _tweenersToReset;

        private BaseGame _gameStage;
        private bool _finishing;

        protected override void Awake()
        {
            base.Awake();
            _finishing = false;
            _gameStage = GetComponentInParent<BaseGame>();
        }


        public override void StartStage()
        {
           // Each tweener is rewound and re-enabled, so the entry animation replays on every
           // start.
           foreach(var tweener in _tweenersToReset)
            {
                tweener.PlayForward();
                tweener.ResetToBeginning();
                tweener.enabled = true;
            }
            gameObject.SetActive(true);
        }

        [UsedImplicitly]
        public void ReportIndex()
        {
            // Reports are ignored while the exit animation runs, so repeated taps cannot advance
            // the scene twice.
            if (_finishing)
                return;
            
            OnReported(true);
            FinishStage();
        }

        [UsedImplicitly]
        public void ReportThumb()
        {
             if (_finishing)
                return;
            OnReported(false);
            FinishStage();
        }
        bool _callOnceWithoutFinish;
        public void CallOnceWithoutFinishStage(){
            // A one-shot flag, cleared by the next FinishStage.
            _callOnceWithoutFinish = true;
        }

        protected override void FinishStage()
        {
                if(_callOnceWithoutFinish){
                    _callOnceWithoutFinish = false;
                    gameObject.SetActive(false);
                }else{
                    // The scene advances at once, and the reverse animation plays afterwards.
                    gameScene.ContinueToNextStage();
                    StartCoroutine(_Finish());
                }
        }

        private IEnumerator _Finish()
        {
            _finishing = true;
            float maxDuration = 0;

            foreach(var tweener in _tweenersToReset)
            {
                tweener.PlayReverse();
                maxDuration = Mathf.Max(maxDuration, tweener.duration);
            }

            // Waits for the longest tweener; for example, durations 0.3 and 0.5 give a wait of 0.5
            // seconds.
            yield return new WaitForSeconds(maxDuration);
            _finishing = false;

            
            this.gameObject.SetActive(false);
        }
    }

}
