/*
 * Plays keyframe sequences for an activity and decides when the activity is over. Play cancels any
 * earlier run, starts the "in" transition sequence, optionally starts an auto-continue timer, then
 * runs the main sequences through an EFMatSequencesRunner with this view as the runner's delegate.
 * The view finishes through ViewDone, which cancels the runner and the timer and raises the view
 * event. Which path leads there depends on three config flags. Sequences are looked up by their id
 * string.
 */
using System.Collections.Generic;

using RALNOFEN.Async;

using UnityEngine;

using ZENTANOR;
using TMPro;
using DG.Tweening;


namespace EFMat
{
	public class EFMatTroActivityView : TaskPattern.GeneralTaskView , IEFMatSequencesRunnerDelegate
	{
		#region PROPERTIES
		protected EFMatTroActivityViewElements _elements { get{ return Elements as EFMatTroActivityViewElements; } }
		protected EFMatTroActivityViewConfig _config { get{ return Config as EFMatTroActivityViewConfig; } }
		
		protected EFMatSequencesRunner _sequencesRunner;
		
		protected Coroutine _autoContinueCoroutine;
		#endregion
		
		
		#region LIFECYCLE
		protected override bool DoPresent()
		{
			_elements.container.gameObject.SetActive( true );
			
			return false;
		}
		protected override bool DoDismiss()
		{
			Cancel();
			
			_elements.container.gameObject.SetActive( false );
			
			return false;
		}
		
		/// <summary>
		/// Cancel runs first so that a repeated Play does not leave an earlier runner or timer
		/// active. The timer starts before the sequences.
		/// </summary>
		public void Play()
		{
			Cancel();
			
			PlayInSequence();

			StartAutoContinueDelay();
			StartSequences();
		}
		
		protected virtual void StartSequences()
		{
			PlaySequences();
		}
		
		protected virtual void PlayInSequence()
		{
			PlaySequenceWithId( _elements.transitionSequences, "in", null );
		}
		
		protected virtual void PlayOutSequence()
		{
			PlaySequenceWithId( _elements.transitionSequences, "out", null );
		}

		/// <summary>
		/// There is a single callback slot. A second PlaySequenceWithId call replaces the pending
		/// callback, and whichever sequence finishes first consumes it.
		/// </summary>
		private System.Action _sequenceWithIdDone;
		protected virtual void PlaySequenceWithId( List<TKeyframeSequence> sequences, string sequenceId, System.Action sequenceDone = null )
		{
			_sequenceWithIdDone = sequenceDone;

			TKeyframeSequence seq = SequenceWithId( sequences, sequenceId );
			if( seq == null )
			{
				// When no sequence has this id, the callback still fires, immediately and
				// synchronously, so callers never wait on a missing sequence.
				PlaySequenceWithIdDone( null );
				
				return;
			}
			
			seq.Play( PlaySequenceWithIdDone );
		}
		
		protected TKeyframeSequence SequenceWithId( List<TKeyframeSequence> sequences, string sequenceId )
		{
			List<TKeyframeSequence> seqs = sequences;
			// When the given list is null, the lookup uses _elements.sequences instead. For
			// example, PlayInSequence with null transitionSequences looks for "in" among the main
			// sequences. The first sequence with a matching id wins.
			if( seqs == null && _elements.sequences != null )
			{
				seqs = _elements.sequences;
			}
			
			if( seqs == null )
			{
				return null;
			}

			TKeyframeSequence result = null;
			for( int i = 0; i < seqs.Count; i++ )
			{
				if( seqs[i].id == sequenceId )
				{
					result = seqs[i];
					break;
				}
			}

			return result;
		}

		private void PlaySequenceWithIdDone( TKeyframeSequence sequence )
		{
			// The callback is copied and the slot cleared before invoking, so the callback can
			// start another sequence without its own callback being wiped.
			System.Action done = _sequenceWithIdDone;	
			_sequenceWithIdDone = null;

			done?.Invoke();
		}

		
		/// <summary>
		/// The timer runs only when autoContinueAfterDelay is true and the other two flags are both
		/// false. For example, with autoContinueAfterSequences also true, the end of the sequences
		/// ends the view instead.
		/// </summary>
		void StartAutoContinueDelay()
		{
			if( _config.autoContinueAfterDelay == false )
			{
				return;
			}
			
			if( _config.waitForUserToContinue )
			{
				return;
			}
			
			if( _config.autoContinueAfterSequences )
			{
				return;
			}
			
			CancelAutoContinueDelay();

			_autoContinueCoroutine = RunAfterDelay( _config.autoContinueDelayDuration, AutoContinueDelayDone );
		}
		
		void AutoContinueDelayDone()
		{
			_autoContinueCoroutine = null;
			
			Continue();
		}
		
		protected void CancelAutoContinueDelay()
		{
			CancelCoroutine( _autoContinueCoroutine );
		}
		
		protected virtual void PlaySequences()
		{
			// With no main sequences, completion is handled at once and the runner is never
			// created.
			if( this._elements.sequences == null || 
			   _elements.sequences.Count < 1 )
			{
				PlaySequencesDone();
				
				return;
			}
			
			if( _sequencesRunner == null )
			{
				_sequencesRunner = new EFMatSequencesRunner();
			}
			
			// The delegate is set again on every run, and the runner object is reused between
			// runs.
			_sequencesRunner.runnerDelegate = this;
			_sequencesRunner.RunSequences( this._elements.sequences, PlaySequencesDone );
		}
		
		protected void PlaySequencesDone()
		{
			// The view ends here only when sequence-driven continuation is on and waiting for the
			// user is off. In any other case, finishing the sequences changes nothing.
			if( _config.autoContinueAfterSequences &&
			   _config.waitForUserToContinue == false )
			{
				DoPlaySequencesDone();
			}
		}
		
		protected virtual void DoPlaySequencesDone()
		{
			ViewDone();
		}
		
		protected void CancelSequences()
		{
			_sequencesRunner?.Stop();
		}
		#endregion

		
		#region DELEGATE: RUNNER
		public virtual void WillRunSequence( TKeyframeSequence sequence )
		{}
		public virtual void DidRunSequence( TKeyframeSequence sequence )
		{}
		
		/// <summary>
		/// Returning true lets the runner go on to the next sequence. Subclasses can return false
		/// to hold it.
		/// </summary>
		public virtual bool CanRunNext( TKeyframeSequence sequence )
		{
			return true;
		}
		#endregion
		
		
		#region PRIVATE
		protected virtual void Continue()
		{
			// The "out" sequence starts with no callback and ViewDone follows immediately, so the
			// view event does not wait for the out animation.
			PlayOutSequence();

			ViewDone();
		}
		
		protected void ViewDone()
		{
			// The runner and timer are stopped before the event is raised, so neither can fire
			// after the owner has moved on.
			Cancel();

			ViewEventHandler?.Invoke( this );
		}
		
		public void Cancel()
		{
			CancelSequences();
			CancelAutoContinueDelay();
		}
		#endregion
	}

	public class EFMatTroActivityViewElements : MonoBehaviour , TaskPattern.ITaskViewElements
	{
		public Transform container;
		public List<TKeyframeSequence> sequences;
		public List<TKeyframeSequence> transitionSequences;
	}
	
	/// <summary>
	/// The three flags select the finishing path described at StartAutoContinueDelay and
	/// PlaySequencesDone. autoContinueDelayDuration is used only by the timer path.
	/// </summary>
	public class EFMatTroActivityViewConfig : TaskPattern.ITaskViewConfig
	{
		public bool autoContinueAfterSequences = false;
		public bool waitForUserToContinue = false;

		public bool autoContinueAfterDelay = false;
		public float autoContinueDelayDuration;
	}
}
