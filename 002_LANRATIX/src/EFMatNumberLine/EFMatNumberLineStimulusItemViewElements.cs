/*
 * Scene references for one stimulus item: a container, a background image and an outline, plus
 * separate containers and labels for a whole number and for a fraction's numerator and
 * denominator.
 */
using UnityEngine;
using Interfaces;
using RALNOFEN.MathUI.FillingUI;
using DG.Tweening;
using TaskPattern;
using TMPro;
using UnityEngine.UI;

namespace EFMatNumberLine
{
    public class EFMatNumberLineStimulusItemViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
    {
        public Transform container;
        public Image background;
        public Transform outline;

        public Transform wholeNumberContainer;
        public TMP_Text labelWholeNumber;

        public Transform fractionContainer;
        public TMP_Text labelNumerator;
        public TMP_Text labelDenominator;
    }
}
