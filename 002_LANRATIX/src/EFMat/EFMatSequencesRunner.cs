/*
 * Plays a list of keyframe sequences one after another, starting each one when the previous one
 * reports completion, then calls a single done callback. An optional delegate is told before and
 * after each sequence and can end the chain early through CanRunNext.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ZENTANOR;
using RALNOFEN.Extensions;


namespace EFMat
{
    public interface IEFMatSequencesRunnerDelegate
    {
        void WillRunSequence(TKeyframeSequence sequence);
        void DidRunSequence(TKeyframeSequence sequence);
        /// <summary>
        /// The default lets the chain continue, so implementers only override it to stop early.
        /// </summary>
        bool CanRunNext(TKeyframeSequence sequence) => true;
    }

    public class EFMatSequencesRunner
    {
        public IEFMatSequencesRunnerDelegate runnerDelegate;
        List<TKeyframeSequence> _sequences;
        Action _done;
        bool _running = false;

        public void RunSequences(List<TKeyframeSequence> sequences, Action done)
        {
            _sequences = sequences;
            _done = done;
            _running = true;
            PlayNext(null);
        }

        void PlayNext(TKeyframeSequence sequence)
        {
            // The next position comes from where the finished sequence sits in the list. The first
            // call passes null, so IndexOf gives -1 and playback starts at 0. With three
            // sequences, finishing index 2 gives 3, which ends the run.
            int index = _sequences.IndexOf(sequence) + 1;
            if ((runnerDelegate == null || runnerDelegate.CanRunNext(sequence)) == false || index >= _sequences.Count)
            {
                PlayDone();
                return;
            }
            TKeyframeSequence nextSequence = _sequences[index];
            runnerDelegate?.WillRunSequence(nextSequence);
            nextSequence.Play(PlaySequenceDone);
        }

        void PlaySequenceDone(TKeyframeSequence sequence)
        {
            runnerDelegate?.DidRunSequence(sequence);
            PlayNext(sequence);
        }

        void PlayDone()
        {
            _running = false;
            // The callback is cleared before it runs, so it fires at most once, and a new run
            // started inside it keeps its own callback.
            Action doneCopy = _done;
            _done = null;
            if (doneCopy == null)
            {
                return;
            }
            doneCopy();
        }

        public void Stop()
        {
            if (_running)
            {
                
            }
        }

        public bool Running()
        {
            return _running;
        }
    }
}
