/*
 * Scene references for the keypad: number buttons whose list position is the digit they enter, the
 * delete and go buttons, and the label that shows the typed answer.
 */
using System;
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFluency 
{
    [Serializable]
    public class EFMatFluencyResponseViewElements : GeneralTaskResponseViewElements 
    {
        public List<EFMatFluencyResponseItemViewElements> numberButtons;
        public EFMatFluencyResponseItemViewElements deleteButton;
        public EFMatFluencyResponseItemViewElements goButton;
        public EFMatFluencyResponseInputViewElements numberAnswer;
    }
}
