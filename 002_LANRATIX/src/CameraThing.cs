/*
 * Each frame, picks a horizontal field of view from the screen's height-to-width ratio and
 * converts it to the vertical angle that Camera.fieldOfView takes.
 */
using UnityEngine;

public class CameraThing : MonoBehaviour
{
    public float horizontalFoV = 90;
    public float width;
    public float height;
    public float ratio=1;
    public float verticalFoV;
    
    Camera _camera;
    // Start is called before the first frame update
    void Start()
    {
        _camera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {

        width = Screen.width;
        height = Screen.height;

        ratio = height/width;
        
        float hfov = horizontalFoV;
        hfov = 41f;
        // Narrower screens get wider angles: a ratio of 0.55 passes the .7 and .6 checks, giving
        // 50.
        if(ratio<.7f) hfov=45f;
        if(ratio<.6f) hfov=50f;
        if(ratio<.5f) hfov=59f;

        // Uses tan(v/2) = tan(h/2)·height/width. For example, 1920×1080 gives ratio 0.5625 and
        // 50°, so tan 25° ≈ 0.466, × 0.5625 ≈ 0.262, and the vertical angle is about 29.4°.
        float tanHalfVerticalFoV = Mathf.Tan(hfov * 0.5f * Mathf.Deg2Rad ) * Screen.height / Screen.width;
        verticalFoV = 2 * Mathf.Atan(tanHalfVerticalFoV ) * Mathf.Rad2Deg;
        
        _camera.fieldOfView = verticalFoV;
    }
}
