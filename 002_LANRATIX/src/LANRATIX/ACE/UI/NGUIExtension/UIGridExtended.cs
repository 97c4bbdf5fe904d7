/*
 * Makes UIGrid's protected ResetPosition public, so callers can lay out a given list of
 * transforms.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LANRATIX.ACE.UI.NGUIExtension
{
    public class UIGridExtended : UIGrid
    {
        public void ResetToList(List<Transform> transforms)
        {
            ResetPosition(transforms);
        }
    }
}
