/*
 * Places the answer button containers in a grid of cols columns, filling each row left to right
 * and then moving down, optionally centred on the parent. Containers beyond the shown count are
 * hidden. The grid's width and height are recorded in public fields. In the editor, the layout is
 * rerun whenever the object is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatPasat
{
	public class EFMatPasatResponseItemViewLayout : MonoBehaviour
    {
        public int cols = 3;
        public float spacingX = 250f;
        public float spacingY = 250f;
        public bool center = true;
        public int displayCount = 1;
        public float width;
        public float height;

        public EFMatPasatResponseViewElements elements;

        public virtual void Layout(
            List<EFMatPasatResponseItemViewElements> items,
            int showCount
        )
        {
            if (items == null)
            {
                return;
            }

            // Clamped so that indexing never goes past the list.
            if (showCount > items.Count)
            {
                showCount = items.Count;
            }

            int count = showCount;
            int row = 0;
            int col = 0;

            // The width counts every column even when the last row is short: cols 3 with spacingX
            // 250 gives 750.
            width = cols * spacingX;

            // Seven items in three columns need ceil(7/3) = 3 rows, which gives height 750 at
            // spacingY 250.
            float rowCount = Mathf.Ceil(
                (float)count
                / (float)cols
            );

            height = rowCount * spacingY;

            // Centring puts the first cell's centre at the grid's left: -375 + 125 = -250, so the
            // columns sit at -250, 0 and 250.
            float offsetX = center ? -(width / 2f) + (spacingX / 2f) : 0f;
            float offsetY = center ? -(height / 2f) + (spacingY / 2f) : 0f;

            for (int i = 0; i < count; ++i)
            {
                float posX = offsetX + col * spacingX;
                float posY = offsetY + row * spacingY;
                // Y is negated so that later rows appear lower; with centring, the first row sits
                // above the middle.
                var pos = new Vector3(posX, -posY, 0f);

                UpdateItem(items[i].container, pos);

                ++col;
                if (col >= cols)
                {
                    col = 0;
                    ++row;
                }
            }

            for (int i = count; i < items.Count; ++i)
            {
                items[i].container.gameObject.SetActive(false);
            }
        }

        protected virtual void UpdateItem(
            Transform itemTransform,
            Vector3 pos
        )
        {
            itemTransform.gameObject.SetActive(true);
            itemTransform.localPosition = pos;
        }

        private void OnDrawGizmosSelected()
        {
            // Reruns the layout with displayCount so the arrangement shows in the scene view; it
            // moves and activates the real objects.
            Layout(elements.buttons, displayCount);
        }

    }
}
