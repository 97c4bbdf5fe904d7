/*
 * Moves a shared ProtoCamera rig to the pose held by two marker objects: the camera marker gives
 * field of view and position, and the look-at marker gives the aim point. The rig comes from
 * ProtoCameraFinder when it holds one, else from the serialized field. A positive duration tweens
 * the rig's position and look-at transforms, and the camera then follows them in
 * ProtoCamera.Update; zero duration sets them and applies them at once.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace ZENTANOR
{
	public class PTProtoCamera : ProtoTweenElement
	{
		public ProtoCamera protoCamera; // target camera
		public PTProtoCameraCamera camera;
		public PTProtoCameraLookAt lookAt;
		
		protected override void StartTween(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			var protoCam = protoCamera;
			if (ProtoCameraFinder.instance != null)
			{
				if (ProtoCameraFinder.instance.protoCamera != null)
				{
					protoCam = ProtoCameraFinder.instance.protoCamera;
				}
			}

			if (transitionParams.duration > 0)
			{
				var ease = DGEase(transitionParams.ease);
				// The count matches the three tweens started below, and each tween reports its
				// completion to AllTweensDone.
				TrackTweenCount(3);

				protoCam.targetCamera
					.DOFieldOfView(camera.fov, transitionParams.duration)
					.SetEase(ease)
					.OnComplete(() => { this.AllTweensDone(done); });

				protoCam.cameraPosition.DOMove(camera.transform.position, transitionParams.duration)
					.SetEase(ease)
					.OnComplete(() => { this.AllTweensDone(done); });

				protoCam.cameraLookAt.DOMove(lookAt.transform.position, transitionParams.duration)
					.SetEase(ease)
					.OnComplete(() => { this.AllTweensDone(done); });
			}
			else
			{
				// Only the immediate path clamps the field of view to 3..80: fov 1 becomes 3, 95
				// becomes 80, and 60 stays 60.
				var fov = camera.fov < 3 ? 3 : camera.fov;
				fov = fov > 80 ? 80 : fov;
				protoCam.targetCamera.fieldOfView = fov;
				protoCam.cameraPosition.position = camera.transform.position;
				protoCam.cameraLookAt.position = lookAt.transform.position;
				
				protoCam.ApplyTransformImmediate();
				
				ApplyDone(done);
			}
		}
		
	}
}
