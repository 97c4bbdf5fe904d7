/*
 * Editor-only preview for the look-at marker. Outside play mode it aims Camera.main at the parent
 * PTProtoCamera's look-at marker and draws a small cube there. When the parent object carries its
 * own Camera, it also draws a line from that camera to this marker.
 */
using UnityEngine;

namespace ZENTANOR
{
	public class PTProtoCameraLookAt : MonoBehaviour
	{
		private Camera _cam;
		private PTProtoCamera _cameraTransform;

		public Camera cam
		{
			get
			{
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
					_cameraTransform = transform.parent.gameObject.GetComponent<PTProtoCamera>();
				}

				return _cameraTransform;
			}
		}
		
		void OnDrawGizmosSelected()
		{
			if (Application.isPlaying) { return; }

			if (cam)
			{
				// look at in gizmos only
				cam.transform.LookAt(cameraTransform.lookAt.transform);
				
				// draw in edit mode: find transform
				Gizmos.color = Color.red;
				Gizmos.DrawCube(cameraTransform.lookAt.transform.position, new Vector3(0.1f, 0.1f, 0.1f));
				
				// draw line to camera
				if (cameraTransform)
				{
					// The line starts only from a Camera on the PTProtoCamera object itself, not
					// from Camera.main.
					if (cameraTransform.GetComponent<Camera>())
					{
						Gizmos.DrawLine(cameraTransform.GetComponent<Camera>().transform.position, transform.position);
					}
				}
			}
			
		}
	}
}
