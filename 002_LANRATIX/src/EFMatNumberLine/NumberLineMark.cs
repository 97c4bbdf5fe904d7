/*
 * Colors a number-line mark as either the player's chosen spot or the correct spot, then clears it
 * after invisWaitTime seconds. NumberLineTask waits the same time before revealing the next card.
 * The correct-spot color shows only in practice; otherwise that mark is transparent from the
 * start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatNumberLine
{
    public class NumberLineMark : MonoBehaviour
    {


        public enum MarkType
        {
            SelectedSpot,
            CorrectSpot,
            MAX
        }
        public bool IsHidden { get; private set; } 

        [SerializeField] Color selectedSpot;
        [SerializeField] Color correctSpot;

        private Image mark;

        // how long until the mark becomes invisible after appearing
        public const float invisWaitTime = 2f;

        private void Awake()
        {
            mark = GetComponent<Image>();
        }

        public void ChooseMarkType(MarkType markType, bool isPractice)
        {
            switch (markType)
            {
                case MarkType.SelectedSpot:
                    mark.color = selectedSpot;
                    
                    break;
                case MarkType.CorrectSpot:
                    if (isPractice)
                    {
                        mark.color = correctSpot;
                    }
                    else
                    {
                        mark.color = Color.clear;
                    }
                    break;
                default:
                    Debug.Log($"Unrecognized markType: {markType}");
                    break;
            }
            // Every call, including one with an unrecognized type, starts a new hide coroutine.
            // IsHidden becomes true only when that coroutine finishes.
            TurnInvisibleAfterTime();
        }


        private void TurnInvisibleAfterTime()
        {
            StartCoroutine(WaitThenHide());
        }

        IEnumerator WaitThenHide()
        {
            yield return new WaitForSeconds(invisWaitTime);
            mark.color = Color.clear;
            IsHidden = true;
        }
    }
}
