using UnityEngine;

public class FillScreenWorldCanvas : MonoBehaviour
{
    public float distanceFromCamera = 1.0f; // Set this value to adjust the distance between the canvas and the camera

    public Camera mainCamera;

    private void Start()
    {
        if (mainCamera == null)
        {
            // Find the main camera if it's not assigned in the Inspector
            mainCamera = Camera.main;
        }

        PositionAndScaleCanvas();
    }

    private void Update()
    {        
        // Recomputed every frame so the canvas follows changes to field of view, aspect or
        // distanceFromCamera.
        PositionAndScaleCanvas();
    }

    /// <summary>
    /// Sizes the canvas to the view slice at distanceFromCamera. For example, a 60 degree vertical
    /// field of view at distance 1 gives height 2 * tan(30) = 1.155 and, at 16:9, width 2.05.
    /// sizeDelta is in local units, so these are world sizes only at scale 1.
    /// </summary>
    private void PositionAndScaleCanvas()
    {
        RectTransform canvasRectTransform = GetComponent<RectTransform>();

        // Calculate the vertical height of the camera's view at the specified distance from the camera
        float cameraHeightAtDistance = 2.0f * distanceFromCamera * Mathf.Tan(mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Calculate the horizontal width based on the camera's aspect ratio and the vertical height
        float cameraWidthAtDistance = cameraHeightAtDistance * mainCamera.aspect;

        // Set the size of the canvas to match the calculated width and height
        canvasRectTransform.sizeDelta = new Vector2(cameraWidthAtDistance, cameraHeightAtDistance);
    }

    private float GetDistanceFromCamera(Canvas canvas, Camera camera)
    {
        Vector3 cameraPosition = camera.transform.position;
        Vector3 canvasPosition = canvas.transform.position;

        return Vector3.Distance(cameraPosition, canvasPosition);
    }
}
