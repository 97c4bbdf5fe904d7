/*
 * Each frame, turns this object to match the camera's forward and up directions.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    [SerializeField]
    private Camera _camera;

    void Update()
    {
        transform.LookAt(transform.position + _camera.transform.rotation * Vector3.forward,
            _camera.transform.rotation * Vector3.up);
    }
}
