/*
 * Presents the fluency task by activating its container, and drives an AssessmentTimer whose
 * length and visibility come from the view config. Callers start the timer with StartTimer and can
 * then query or stop it through the other methods, all of which go through the same elements.
 */
using DG.Tweening;
using EFMatCancellation;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyTaskView : GeneralTaskView
    {
        private EFMatFluencyTaskViewElements  _elements => Elements as EFMatFluencyTaskViewElements;
        private EFMatFluencyTaskViewConfig _config => Config as EFMatFluencyTaskViewConfig;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            return false;
        }

        public void StartTimer()
        {
            // A duration of zero or less hides the timer and leaves it unstarted.
            if (_config.assessmentTimer <= 0)
            {
                _elements.timer.gameObject.SetActive(false);
                return;
            }

            // The timer still runs when showTimer hides it.
            _elements.timer.gameObject.SetActive(_config.showTimer);
            _elements.timer.StartTimer(_config.assessmentTimer, null);
        }

        public bool TimerHasBeenStarted()
        {
            return _elements.timer.HasBeenStarted;
        }

        public float GetTimerDuration()
        {
            return _config.assessmentTimer;
        }

        public bool TimerAlreadyRunning()
        {
            // Counts as running only while remaining time is above zero.
            return _elements.timer.GetRemainingTime() > 0;
        }
        
        public void KillTimer()
        {
            _elements.timer.KillTimer();
        }
        
    }

    public class EFMatFluencyTaskViewConfig : ITaskViewConfig
    {
        public bool showTimer;
        public int assessmentTimer;
    }
    
    public class EFMatFluencyTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public AssessmentTimer timer;
        public EFMatFluencyStimulusViewElements stimulusViewElements;
        public EFMatFluencyResponseViewElements responseViewElements;
    }
}
