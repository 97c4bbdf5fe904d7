/*
 * A keyframe stores a pose in its own local position, scale and rotation, and Play moves the
 * target to that pose. Timing comes from the caller, then this object, then the keyframe group.
 * Outside play mode there is no timing, so the pose applies at once. A positive delay waits in a
 * coroutine and then calls StartTween directly; otherwise DoApply is called straight away.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace ZENTANOR
{
	public class TKeyframe : ProtoTweenElement
	{
		public void Play(ITransitionParams transitionParams, 
			TKeyframeGroup group, 
			Action<ProtoElement> done)
		{
			Log($"Play - {transitionParams}", false);
			var inPlayMode = Application.isPlaying;
			if (ignoreInEditMode && !inPlayMode)
			{
				return;
			}

			// UseParams returns the chosen object itself rather than a copy, or null outside play
			// mode.
			transitionParams = UseParams(transitionParams, group);
			if( (inPlayMode == false) && (transitionParams != null) )
			{
				transitionParams.delay = 0;
			}
			if( (inPlayMode == false) && (transitionParams != null) )
			{
				transitionParams.duration = 0;
			}

			if (transitionParams != null && transitionParams.delay > 0)
			{
				// emit delayed
				StartCoroutine(PlayAfterDelay(transitionParams, done));
				return;
			}
			
			DoApply(transitionParams, done);
		}

		protected ITransitionParams UseParams(ITransitionParams transitionParams, TKeyframeGroup group)
		{
			if (Application.isPlaying == false)
			{
				return null;
			}
			
			if (transitionParams != null) { return transitionParams; }
			
			var ref_params = gameObject.GetComponent<ITransitionParams>();
			if (ref_params != null) { return ref_params; }

			if (group != null)
			{
				return group.gameObject.GetComponent<ITransitionParams>();
			}

			return null;
		}

		/// <summary>
		/// Null params mean an immediate, zero-length application.
		/// </summary>
		protected float UseDuration(ITransitionParams transitionParams)
		{
			if (transitionParams == null) { return 0; }
			return transitionParams.duration;
		}

		#region Visitor Pattern

		protected override void StartTween(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			var duration = UseDuration(transitionParams);
			
			if (duration > 0)
			{
				var ease = DGEase(transitionParams.ease);
				// Three tweens start below, for local position, scale and rotation, and each
				// reports its completion to AllTweensDone.
				TrackTweenCount(3);
				target.transform
						.DOLocalMove(transform.localPosition, transitionParams.duration)
						.SetEase(ease)
						.OnComplete(()=> { this.AllTweensDone(done); });

				target.transform
					.DOScale(transform.localScale, transitionParams.duration)
					.SetEase(ease)
					.OnComplete(() => { this.AllTweensDone(done); });

				// Rotation tweens through Euler angles, while the immediate branch copies the
				// quaternion.
				target.transform
					.DOLocalRotate(transform.localEulerAngles, transitionParams.duration)
					.SetEase(ease)
					.OnComplete(() => { this.AllTweensDone(done); });
			}
			else
			{
				target.localPosition = transform.localPosition;
				target.localScale = transform.localScale;
				target.localRotation = transform.localRotation;
				ApplyDone(done);
			}

		}

		#endregion Visitor Pattern
		#region Delay
	
		protected virtual System.Collections.IEnumerator PlayAfterDelay(ITransitionParams transitionParams, 
			Action<ProtoElement> done = null)
		{
			// This uses the same single-pending-delay guard as ProtoElement.ApplyAfterDelay: a
			// second delayed Play is dropped together with its done.
			if (_isDelaying) { yield break; }
			_isDelaying = true;
			
			yield return new WaitForSeconds(transitionParams.delay);
			
			StartTween(transitionParams, done);

			_isDelaying = false;
		}
		#endregion
	}
}
