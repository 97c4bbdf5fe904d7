/*
 * Routes contact and taps to interactive objects. When a collider enters this one, OnTouch is
 * called on any Triggerable it carries. The static helpers turn a new touch or a left mouse press
 * into a 2D raycast against the Tappable layer, call OnTap on whatever is hit, and report whether
 * anything was hit.
 */
using UnityEngine;

public class CollectibleHandler : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D other)
    {
        var triggerable = other.GetComponent<Triggerable>();
        if (triggerable != null)
        {
            triggerable.OnTouch();
        }
    }

    public static bool HandleTouchInput(Touch touch)
    {
        // Input is ignored while time scale is below 0.1, so taps do nothing while paused, since
        // pausing sets it to 0. Only the first frame of a touch counts.
        if (Time.timeScale >= 0.1f && touch.phase == TouchPhase.Began)
        {
            var ray = Camera.main.ScreenPointToRay(touch.position);
            // Casts up to 20 units along the camera ray, masked to the single layer named
            // Tappable. The hit object must carry a Tappable component.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 20, 1 << LayerMask.NameToLayer("Tappable"));
            if (hit.collider != null)
            {
                hit.collider.GetComponent<Tappable>().OnTap();
                return true;
            }
        }
        return false;
    }

    public static bool HandleMouseInput()
    {
        // Same check as the touch path, using the left button's press frame and the current mouse
        // position.
        if (Input.GetMouseButtonDown(0) && Time.timeScale >= 0.1f)
        {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 20, 1 << LayerMask.NameToLayer("Tappable"));
            if (hit.collider != null)
            {
                hit.collider.GetComponent<Tappable>().OnTap();
                return true;
            }
        }
        return false;
    }
}
