/*
 * Tutorial view that shows its container on present and hides it on dismiss. Presenting also
 * schedules a view event after a delay. Play runs the elements' keyframe sequences through an
 * EFMatSequencesRunner with this view as delegate, and raises the same view event when they
 * finish.
 */
using System;
using UnityEngine;

using DG.Tweening;
using RALNOFEN.Extensions;
using ZENTANOR;
using KT.Extensions;
using TaskPattern;

namespace EFMat
{
    public class EFMatTutorialView : GeneralTaskView, IEFMatSequencesRunnerDelegate
    {
        protected EFMatSequencesRunner _sequencesRunner;

        protected EFMatTutorialViewElements _elements { get { return Elements as EFMatTutorialViewElements; } }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            // Once the delay of 2 passes, TmpDone raises the view event; in EFMatTutorialActivity
            // that leads to the tutorial being dismissed.
            RunAfterDelay(2f, TmpDone);
            return false;
        }

        void TmpDone()
        {
            Debug.Log("[EFMatTutorialView] TmpDone");
            ViewEventHandler?.Invoke(this);
        }

        protected override bool DoDismiss()
        {
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        // -- public methods --
        public virtual void Play()
        {
            Debug.Log("[EFMatTutorialView] Play\n");
            // A null or empty list skips the runner and reports completion at once.
            if (_elements.sequences == null || _elements.sequences.Count <= 0)
            {
                PlaySequencesDone();
                return;
            }
            if (_sequencesRunner == null)
            {
                // The runner is created once and reused on later Play calls, but its delegate is
                // reassigned each time.
                _sequencesRunner = new EFMatSequencesRunner();
            }
            _sequencesRunner.runnerDelegate = this;
            _sequencesRunner.RunSequences(_elements.sequences, PlaySequencesDone);
        }

        // -- IEFMatSequencesRunnerDelegate methods --
        public virtual void WillRunSequence(TKeyframeSequence sequence)
        {

        }

        public virtual void DidRunSequence(TKeyframeSequence sequence)
        {

        }

        // -- protected methods -- 
        protected virtual void PlaySequencesDone()
        {
            ViewEventHandler?.Invoke(this);
        }

        protected virtual void SequenceDone(TKeyframeSequence sequence)
        {
            Debug.Log("[EFMatTutorialView] SequenceDone\n");
        }
    }
}
