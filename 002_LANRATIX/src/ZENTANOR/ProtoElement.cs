/*
 * Base for elements that apply a transition. Apply resolves the timing parameters and zeroes them
 * outside play mode. It then runs DoApply either now or after a coroutine delay. Subclasses
 * override DoApply and report completion through ApplyDone, which passes this element to the
 * caller's callback.
 */
using UnityEngine;
using System;
using System.Collections;

namespace ZENTANOR
{
	public class ProtoElement : MonoEntity
	{
		public bool ignoreInEditMode = false;

		/// <summary>
		/// Returns false only when the element is disabled, after calling done. Skipping in edit
		/// mode returns true without calling done.
		/// </summary>
		public bool Apply(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			var inPlayMode = Application.isPlaying;
			if (ignoreInEditMode && !inPlayMode) { return true; }
			
			if (ApplyDoneIfDisabled(done)) { return false; }
			
			// The result is always a fresh object, so zeroing delay and duration below never
			// alters a shared params component.
			transitionParams = UseTransitionParams(transitionParams);
			if (inPlayMode == false)
			{
				transitionParams.delay = 0;
			}
			if (inPlayMode == false)
			{
				transitionParams.duration = 0;
			}

			if (transitionParams.delay > 0)
			{
				// emit delayed
				StartCoroutine(ApplyAfterDelay(transitionParams, done));
				return true;
			}
			
			DoApply(transitionParams, done);
			return true;
		}

		protected virtual void DoApply(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			ApplyDone(done);
		}

		private bool ApplyDoneIfDisabled(Action<ProtoElement> done = null)
		{
			if (isEnabled == false)
			{
				done?.Invoke(this);
				return true;
			}

			return false;
		}

		protected virtual void ApplyDone(Action<ProtoElement> done = null)
		{
			done?.Invoke(this);
		}

		// Transition Params
		protected ITransitionParams attachedTransitionParams;

		/// <summary>
		/// Priority is an ITransitionParams component on this object, then the caller's params,
		/// then a 0.33 s linear default. The component is cached on its first successful lookup.
		/// </summary>
		public ITransitionParams UseTransitionParams(ITransitionParams transitionParams)
		{
			if(attachedTransitionParams == null)
			{
				attachedTransitionParams = GetComponent<ITransitionParams>();
			}

			if (attachedTransitionParams != null)
			{
				return DupeParams(attachedTransitionParams);
			}

			if (transitionParams == null)
			{
				// default mandatory: a short linear transition
				return new TransitionParams(){duration = 0.33f, delay = 0f, ease = TransitionEasing.Ease.Linear};
			}
			
			return DupeParams(transitionParams);
		}

		private TransitionParams DupeParams(ITransitionParams transitionParams)
		{
			return new TransitionParams(){duration = transitionParams.duration, delay = transitionParams.delay, ease = transitionParams.ease}; 
		}
		
		protected ITransitionParams TransitionParamsFromMonoTransitionParams()
		{
			var parms = GetComponent<MonoTransitionParams>();
			if (parms != null)
			{
				return new TransitionParams
				{
					duration = parms.duration,
					delay = parms.delay,
					ease = parms.ease
				};
			}

			// Without a MonoTransitionParams component, edit mode gets zero duration and play mode
			// falls back to UseTransitionParams(null).
			if (UnityEngine.Application.isPlaying == false)
			{
				return new TransitionParams{duration = 0};
			}

			return UseTransitionParams(null);
		}
		#region Delay

		protected bool _isDelaying;

		protected virtual IEnumerator ApplyAfterDelay(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			// While one delay is pending, another delayed Apply is dropped entirely, and its done
			// is never called.
			if (_isDelaying) { yield break; }
			_isDelaying = true;

			yield return new WaitForSeconds(transitionParams.delay);
			DoApply(transitionParams, done);
			
			_isDelaying = false;
		}
		#endregion
	}
}
