/*
 * Holds a camera rig: two transforms give the camera's position and aim point. While following,
 * the camera is snapped to them every frame; otherwise it is snapped once on demand.
 */
using UnityEngine;

namespace ZENTANOR
{
	public class ProtoCamera : MonoBehaviour
	{
		public Camera targetCamera;
		public Transform cameraPosition;
		public Transform cameraLookAt;

		public bool isFollowing = true;
		
		void Update()
		{
			if (isFollowing == false) { return; }
			if (targetCamera == null) { return; }
			
			targetCamera.transform.position = cameraPosition.position;
			targetCamera.transform.LookAt(cameraLookAt.position);
		}

		/// <summary>
		/// Runs even when isFollowing is false, so a zero-duration transition still places the
		/// camera.
		/// </summary>
		public virtual void ApplyTransformImmediate()
		{
			if( targetCamera == null ) { return; }

			targetCamera.transform.position = cameraPosition.position;
			targetCamera.transform.LookAt(cameraLookAt.position);
		}
	}
}
