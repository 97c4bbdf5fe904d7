/*
 * Shows the first N response items, hides the rest, and spaces the shown ones horizontally around
 * this object's position with a fixed gap. When the item list is not empty, Awake asks for zero,
 * so every item starts hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Response
{
    public class SimpleStimulusResponseTaskResponseItemViewSpacer : MonoBehaviour
    {
        /// <summary>
        /// Horizontal distance in world units between the centres of neighbouring items.
        /// </summary>
        [SerializeField]
        private float unitsBetweenItems = 1f;

        [SerializeField] 
        List<Transform> responseItems = new List<Transform>();
        
        private void Awake()
        {
            ShowAndSpaceButtons(0);
        }

        public void ShowAndSpaceButtons(int numNeeded)
        {
            // With no items in the list there is nothing to show or place, so the call does
            // nothing.
            if (responseItems.Count <= 0)
                return;

            // Valid range is 0 up to the item count inclusive; a value outside it leaves the
            // visibility and positions unchanged.
            if (numNeeded < 0 || numNeeded > responseItems.Count)
            {
                Debug.LogError("Invalid number of buttons needed for trial. Cannot space them out.");
                return;
            }

            EnableNeededButtons(numNeeded);
            DisableUnneededButtons(numNeeded);
            SpaceOutResponseItems(numNeeded);
        }
        
        private void EnableNeededButtons(int numNeeded)
        {
            for (int i = 0; i < numNeeded; i++)
            {
                responseItems[i].gameObject.SetActive(true);
            }
        }
        
        private void DisableUnneededButtons(int numNeeded)
        {
            for (int i = numNeeded; i < responseItems.Count; i++)
            {
                responseItems[i].gameObject.SetActive(false);
            }
        }

        private void SpaceOutResponseItems(int numItems)
        {
            // For an odd count the middle item sits at offset 0. For example, 3 items with a gap
            // of 1 land at -1, 0 and +1. For an even count the group straddles the centre, so 4
            // items land at -1.5, -0.5, 0.5 and 1.5.
            int indexOfMiddle = (numItems - 1) / 2;
            bool isOffsetPositive = numItems % 2 == 0;
            float offsetAmount = unitsBetweenItems / 2f;
            float currOffset = (isOffsetPositive) ? -offsetAmount : 0;

            // Walks leftward from the middle item, one gap further left each step. The decrement
            // is skipped at index 0, so currOffset ends holding the leftmost item's offset.
            for (int i = indexOfMiddle; i >= 0; --i)
            {
                // set position
                responseItems[i].transform.position = OffsetFromThisTransform(currOffset);
                
                //update offset
                if (i != 0)
                    currOffset -= unitsBetweenItems;
            }

            // flip sign
            currOffset *= -1;

            // After the sign flip, currOffset equals the rightmost item's offset, so this loop
            // walks back from the last item toward the middle. For example, with 4 items, index 3
            // goes to 1.5 and index 2 to 0.5.
            for (int i = numItems - 1; i > indexOfMiddle; --i)
            {
                // set position
                responseItems[i].transform.position = OffsetFromThisTransform(currOffset);
                
                //update offset
                currOffset -= unitsBetweenItems;
            }
        }

        /// <summary>
        /// Only x is offset; y and z copy this spacer's own world position.
        /// </summary>
        private Vector3 OffsetFromThisTransform(float currOffset)
        {
            return new Vector3(currOffset + transform.position.x, transform.position.y, transform.position.z);
        }
    }
}
