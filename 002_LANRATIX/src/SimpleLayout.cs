using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spreads the active transforms along local x, centred on 0, and keeps each y and z.
/// </summary>
public class SimpleLayout : MonoBehaviour
{
    // list of transforms wanting layout
    public List<Transform> transforms;

    // Spacing between items
    public float spacing;
    
    //call this function to layout
    public void Layout()
    {
        // if not set, do nothing
        if (transforms == null)
        {
            return;
        }

        // if there is none, do nothing
        if (transforms.Count < 1)
        {
            return;
        }

        // get list of active items
        List<Transform> activeItems = GetActiveItems(transforms);

        // find first position.
        float startPos = -(activeItems.Count * spacing) / 2;
        // move half a space over for spacing purposes
        startPos += spacing / 2.0f;
        
        // add to local positions
        for(int i = 0; i < activeItems.Count; i ++)
        {
            // Example: 3 active items with spacing 2 give startPos -3 + 1 = -2, so x is -2, 0, 2.
            // When every item is inactive the loop does not run.
            float pos = startPos + (i * spacing);
            // set me!
            activeItems[i].transform.localPosition =
                new Vector3(pos, activeItems[i].transform.localPosition.y, activeItems[i].transform.localPosition.z);
        }
    }

    List<Transform> GetActiveItems(List<Transform> items)
    {
        // prepare container for active items
        List<Transform> activeItems = new List<Transform>();

        // loop through items, add active to active items
        foreach (Transform item in items)
        {
            // Uses the item's own active flag, so an item under an inactive parent still takes a
            // slot.
            if (item.gameObject.activeSelf)
            {
                activeItems.Add(item);
            }
        }

        // return active items
        return activeItems;
    }
    /// <summary>
    /// Unity calls this in the editor while the object is selected, so transforms are repositioned
    /// in edit mode as well.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Layout();
    }
}
