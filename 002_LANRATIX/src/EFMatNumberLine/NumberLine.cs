/*
 * Turns a card dropped on a UI number line into a value and marks both where it was dropped and
 * where the answer lies. SetBounds sets the labels and UpperBound, and SetCorrectAnswer converts
 * the answer into a local offset. SubmitDrop or NoResponse then create marks at those offsets, so
 * the answer must be set first. ClearMarks, called directly or after a wait, removes the marks,
 * and Clear resets the positional state.
 */
using DG.Tweening;
using ExperimentControlProject;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatNumberLine
{
    public class NumberLine : MonoBehaviour
    {
        [SerializeField] private NumberLineEngine engine;
        [SerializeField] private RectTransform imageBorderRT;
        [SerializeField] private NumberLineMark mark;
        [SerializeField] private TMP_Text lowerBoundLabel, upperBoundLabel;

        public bool HasBeenDroppedOn { get; set; }
        /// <summary>
        /// -1 means no response; SubmitDrop overwrites it and NoResponse restores it.
        /// </summary>
        public float Selection { get; private set; } = -1f;
        public int LowerBound { get; private set; }
        public int UpperBound { get; private set; } = 100;

        private Canvas canvas;
        private RectTransform rt;

        private float selectedDropSpot;
        private float lineDistanceToCorrectSpot;

        private NumberLineMark selectedMark;
        private NumberLineMark correctMark;

        void Start()
        {
            // The root canvas's scaleFactor converts between screen positions and canvas units in
            // the methods below.
            canvas = GetComponentInParent<Canvas>().rootCanvas;
            rt = GetComponent<RectTransform>();
        }

        public void SetBounds(int lowerBound, int upperBound)
        {
            LowerBound = lowerBound;
            lowerBoundLabel.text = lowerBound + "";

            UpperBound = upperBound;
            upperBoundLabel.text = upperBound + "";
        }

        public void SubmitDrop(Transform draggedTransform)
        {
            selectedDropSpot = draggedTransform.position.x / canvas.scaleFactor;
            float centerOfLine = transform.position.x / canvas.scaleFactor;
            // Offsets are measured from the transform's position, its pivot, in the same units as
            // the rect width.
            float selectedDistanceFromNumberLineCenter = selectedDropSpot - centerOfLine;
            // Each call creates a new pair of marks and the fields keep only the newest, so
            // ClearMarks removes only the latest pair.
            selectedMark = Instantiate(mark, this.transform);
            selectedMark.transform.localPosition = new Vector3(selectedDistanceFromNumberLineCenter, 0, 0);
            selectedMark.ChooseMarkType(NumberLineMark.MarkType.SelectedSpot, engine.IsPracticeStage);
            correctMark = Instantiate(mark, this.transform);
            correctMark.transform.localPosition = new Vector3(lineDistanceToCorrectSpot, 0, 0);
            correctMark.ChooseMarkType(NumberLineMark.MarkType.CorrectSpot, engine.IsPracticeStage);

            // Scales the offset by UpperBound over the line width: with width 800 and UpperBound
            // 1000, a drop 200 units right of the pivot gives 250, and a drop on the pivot gives
            // 0.
            Selection = (selectedDistanceFromNumberLineCenter * UpperBound) / GetComponent<RectTransform>().rect.width;
        }

        public void NoResponse()
        {
            Selection = -1f;
            correctMark = Instantiate(mark, this.transform);
            correctMark.transform.localPosition = new Vector3(lineDistanceToCorrectSpot, 0, 0);
            correctMark.ChooseMarkType(NumberLineMark.MarkType.CorrectSpot, engine.IsPracticeStage);
        }

        public void SetCorrectAnswer(float answer)
        {
            float lineWidth = GetComponent<RectTransform>().rect.width;
            // Inverse of the Selection formula: answer 250 with UpperBound 1000 on an 800-wide
            // line gives an offset of 200.
            float percent = answer / UpperBound;
            lineDistanceToCorrectSpot = percent * lineWidth;
        }

        public void ClearMarksAfterWait(float waitTime)
        {
            StartCoroutine(WaitAllotedTimeBeforeClearingMarks(waitTime));
        }

        private IEnumerator WaitAllotedTimeBeforeClearingMarks(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            ClearMarks();
        }

        public void ClearMarks()
        {
            // Unity's null check also skips marks that were already destroyed.
            if (selectedMark != null) Destroy(selectedMark.gameObject);
            if (correctMark != null) Destroy(correctMark.gameObject);
        }

        public void Clear()
        {
            // Leaves marks, Selection and bounds untouched.
            selectedDropSpot = 0f;
            lineDistanceToCorrectSpot = 0f;
            HasBeenDroppedOn = false;
        }

        public float GetRectTransformTopBorder()
        {
            return imageBorderRT.position.y + imageBorderRT.rect.height * canvas.scaleFactor / 2; // /2 because pivot point is center
        }

        public float GetRectTransformLeftBorder()
        {
            return imageBorderRT.position.x - imageBorderRT.rect.width * canvas.scaleFactor / 2; // /2 because pivot point is center
        }

        public float GetRectTransformRightBorder()
        {
            return imageBorderRT.position.x + imageBorderRT.rect.width * canvas.scaleFactor / 2; // /2 because pivot point is center
        }
    }
}
