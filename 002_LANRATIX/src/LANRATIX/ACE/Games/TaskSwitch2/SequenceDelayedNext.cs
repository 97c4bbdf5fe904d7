/*
 * Advances a dialog sequence after a button press using two independent timers. After
 * timeToHideArrow seconds the sequence button hides, and after timeToContinue seconds GoNext moves
 * the dialog on. Neither timer waits for the other, so with the 1-second defaults both happen at
 * about the same time.
 */
using System.Collections;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.Games.TaskSwitch2
{
    public class SequenceDelayedNext : BaseComponent
    {
        [SerializeField] private float timeToContinue = 1f;
        public float timeToHideArrow = 1f;
        
        public DialogSequence dialogSequence;
        
        [SerializeField] private SequenceButton sequenceButton;
        
        public void Press()
        {
            // Start hiding immediately.
            StartCoroutine(PressCoroutine());

            // Move to next page after finishing.
            Invoke(nameof(GoNext), timeToContinue);
        }

        private void GoNext()
        {
            dialogSequence.GetComponent<DialogSequence>().GoNext();
        }

        private IEnumerator PressCoroutine()
        {
            yield return new WaitForSeconds(timeToHideArrow);
            
            sequenceButton.Hide(true);
        }
    }
}
