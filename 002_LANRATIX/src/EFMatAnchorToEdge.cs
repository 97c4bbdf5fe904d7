using UnityEngine;

public class EFMatAnchorToEdge : MonoBehaviour
{
    public Camera camera;
    public Vector3 pos = new Vector3(0,0,5);
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame so the object follows camera moves and resizes. pos is in screen
        // pixels, and z is the distance from the camera.
        transform.position = camera.ScreenToWorldPoint(pos);
    }
}
