/*
 * Editor-only preview for a camera marker. When the object is selected outside play mode, it moves
 * Camera.main to the marker, applies the marker's fov, aims the camera at the parent's look-at
 * marker and draws gizmos for both.
 */
using UnityEngine;

namespace ZENTANOR
{
	public class PTProtoCameraCamera : MonoBehaviour
	{
		public float fov = 60;

		private Camera _cam;
		private PTProtoCamera _cameraTransform;

		public Camera cam
		{
			get
			{
				// Unity's bool test is also false for a destroyed camera, so the cache is refilled
				// from Camera.main after the main camera is replaced.
				if (!_cam)
				{
					_cam = Camera.main;
				}

				return _cam;
			}
		}

		protected PTProtoCamera cameraTransform
		{
			get
			{
				if (!_cameraTransform)
				{
					// The marker must be a direct child of the PTProtoCamera it belongs to.
					_cameraTransform = transform.parent.gameObject.GetComponent<PTProtoCamera>();
				}

				return _cameraTransform;
			}
		}

		void OnDrawGizmosSelected()
		{
			if (Application.isPlaying) { return; }

			if(!cam)
			{
				Debug.LogWarning("[PTProtoCameraCamera] no camera found");
				return;
			}
			
			cam.fieldOfView = fov;
			cam.transform.position = transform.position;
			
			// draw in edit mode: camera position
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(transform.position, 0.2f);

			// draw in edit mode: view toward lookAt
			if(cameraTransform && cameraTransform.lookAt)
			{
				cam.transform.LookAt(cameraTransform.lookAt.transform);
				
				Gizmos.color = Color.red;
				Gizmos.DrawCube(cameraTransform.lookAt.transform.position, new Vector3(0.1f, 0.1f, 0.1f));
				Gizmos.DrawLine(cameraTransform.lookAt.transform.position, transform.position);
			}
		}

	}
}
