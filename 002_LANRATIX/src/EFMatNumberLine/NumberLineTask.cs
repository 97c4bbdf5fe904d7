/*
 * Runs one stage of number-line trials. StartTask sets the line bounds and loads a card stack:
 * three fixed practice numbers, or 22 drawn from a main list. Update waits for the top card to be
 * dragged and dropped and, in submit mode, for a Submit click. Each answer is scored by percentage
 * error against the line's range, then TrialNumber advances and the card is removed. The engine
 * reads these values, calls BurnTrial on timeouts and calls StartTask again for the next stage.
 * Done becomes true only in the main stage, once the stack is empty.
 */
using UnityEngine;
using UnityEngine.Serialization;
using RALNOFEN.Utility;
using RALNOFEN.DataStructures.Generic;
using RALNOFEN.Logging;
using System.Collections;
using TMPro;
using System.Collections.Generic;
using RandomGenerator = System.Random;
using RALNOFEN.Physiology;
using RALNOFEN.Physiology.Data;

namespace EFMatNumberLine
{
    public class NumberLineTask : MonoBehaviour
    {
        private RandomGenerator rand = new RandomGenerator();

        [SerializeField] private NumberLineEngine engine;

        [SerializeField] private NumberLineCardStack cardStack;

        [SerializeField] private NumberLine numberLine;

        [SerializeField] private GameObject donePanel;

        [SerializeField] private ProgressBar progressBar;

        public bool Done { get; private set; }

        public int TrialNumber { get; protected set; }

        public int NumCorrect { get; protected set; }

        private bool hasDragged;
        /// <summary>
        /// This must equal the engine's practice trial count and must not exceed the length of the
        /// practice lists.
        /// </summary>
        public const int totalNumberOfPracticeTrials = 3;
        const int totalNumberOfTrials = 22;
        /// <summary>
        /// A response counts as correct when its error is at most 10 percent of the line's range.
        /// </summary>
        const float percentDifferenceForCorrectness = 10;
        // Stop watch to track asking to seeing response
        private double startTime;
        // provide presentation time in logging
        private double presentationTime;
        private double firstClickTime;

        private List<float> listOfSelectionValues = new List<float>();
        private float firstAnswer = -1;

        /// <summary>
        /// These hold the range used for scoring. Both start at -1 and are set only when StartTask
        /// loads a main-stage whole-number or fraction list.
        /// </summary>
        private int minValueLog = -1;
        private int maxValueLog = -1;
        private NumberLineNumberSets.NumberSet numberSetForLogging;

        private List<double> allPercentageAbsoluteErrors = new List<double>();
        private int totalAnsweredWithinCorrectnessThreshold;
        private int totalNoResponse;


        private int totalNumbersInProblemSet = NumberLineNumberSets.fractions.Count;
        private int lowerBound = 0;
        private int upperBound = 1;

        private int lastRandomNumber = -1;

        public void StartTask(Sprite customCardImage, bool isPractice, NumberLineNumberSets.NumberSet numberSet)
        {
            // The stack, line and marks are cleared and the counters reset, so each new stage
            // starts from trial 0 with no correct answers.
            cardStack.Clear();
            numberLine.Clear();
            numberLine.ClearMarks();
            TrialNumber = 0;
            NumCorrect = 0;
            firstAnswer = -1;


            // set numberline bounds
            if (numberSet == NumberLineNumberSets.NumberSet.WholeNumbers)
            {
                numberLine.SetBounds(0, 1000);
            } else if (numberSet == NumberLineNumberSets.NumberSet.Fractions)
            {
                numberLine.SetBounds(0, 1);
            }

            // Choose the number set depending on where the user is in the program and what they chose
            DepletableBag<string> numbersToUse = new DepletableBag<string>();
            List<string> practiceNumbers = new List<string>();
            if (isPractice)
            {
                if (numberSet == NumberLineNumberSets.NumberSet.WholeNumbers)
                {
                    practiceNumbers = new List<string>(NumberLineNumberSets.wholeNumbersPractice);
                } else if (numberSet == NumberLineNumberSets.NumberSet.Fractions)
                {
                    practiceNumbers = new List<string>(NumberLineNumberSets.fractionsPractice);
                } else
                {
                    practiceNumbers = new List<string>(NumberLineNumberSets.wholeNumbersPractice);
                    Debug.Log($"Unrecognized {nameof(NumberLineNumberSets.NumberSet)} {numberSet}");
                }
            } else
            {
                if (numberSet == NumberLineNumberSets.NumberSet.WholeNumbers)
                {
                    numbersToUse = new DepletableBag<string>(NumberLineNumberSets.wholeNumbers);
                    minValueLog = NumberLineNumberSets.wholeNumbersMinValue;
                    maxValueLog = NumberLineNumberSets.wholeNumbersMaxValue;
                }
                else if (numberSet == NumberLineNumberSets.NumberSet.Fractions)
                {
                    numbersToUse = new DepletableBag<string>(NumberLineNumberSets.fractions);
                    minValueLog = NumberLineNumberSets.fractionsMinValue;
                    maxValueLog = NumberLineNumberSets.fractionsMaxValue;
                }
                else
                {
                    numbersToUse = new DepletableBag<string>(NumberLineNumberSets.wholeNumbers);
                    Debug.Log($"Unrecognized {nameof(NumberLineNumberSets.NumberSet)} {numberSet}");
                }
            }
            // AutoRefill is set on the bag here. In the practice branch the bag stays empty and no
            // cards are drawn from it.
            numberSetForLogging = numberSet;
            numbersToUse.AutoRefill = true;

            // load the number stack
            var stack = new List<string>();
            // The stack follows engine.IsPracticeStage rather than the isPractice argument. The
            // engine passes that same property as the argument, so the two agree.
            if (engine.IsPracticeStage)
            {
                progressBar.gameObject.SetActive(false);
                for (var i = 0; i < totalNumberOfPracticeTrials; i++)
                {
                    stack.Add(practiceNumbers[i]);
                }
            }
            else
            {
                progressBar.gameObject.SetActive(true);
                for (var i = 0; i < totalNumberOfTrials; i++)
                {
                    stack.Add(numbersToUse.PopNext());
                }
            }

            cardStack.LoadStack(stack, numberLine, engine.SubmitMode, customCardImage);

            gameObject.SetActive(true);
            donePanel.SetActive(false);

            if (!engine.IsPracticeStage)
            {
                progressBar.ChangeFillPercent(0f);
            }

            startTime = Epoch.Time;
            presentationTime = Epoch.Time;
        }

        private void Update()
        {
            // This records the line's selection at the first drop of each trial. SubmitAnswer and
            // BurnTrial reset it to -1.
            if (firstAnswer == -1 && numberLine.HasBeenDroppedOn)
            {
                firstAnswer = numberLine.Selection;
            }
            


            if (!cardStack.HasCards)
            {
                return;
            }

            // The explicit cast throws if the top card is not a NumberLineCard.
            var numberLineCard = (NumberLineCard)cardStack.TopCard;

            // On the first drag of a trial, this stamps the time, clears the previous trial's
            // selection and marks, and sets the correct answer from the card's value.
            if (!hasDragged && numberLineCard.Dragging)
            {
                firstClickTime = Epoch.Time;
                hasDragged = true;
                numberLine.Clear();
                numberLine.ClearMarks();
                numberLine.SetCorrectAnswer(cardStack.TopCard.Value);
            }

            // Any Submit click before a drop is discarded, so pressing Submit early cannot submit
            // a later drop.
            if (!numberLine.HasBeenDroppedOn)
            {
                engine.SubmitClicked = false;
                return;
            }

            // In submit mode the task waits for the click; otherwise the drop itself submits.
            if (engine.SubmitMode)
            {
                if (engine.SubmitClicked)
                {
                    SubmitAnswer();
                    engine.SubmitClicked = false;
                }
            }
            else
            {
                SubmitAnswer();
            }

            void SubmitAnswer()
            {
                
                // The drop is registered and the trial scored while the card is still on top,
                // because LogTrial reads TopCard.Value and the selection. TrialNumber then
                // advances, which the engine sees as a new trial. The card is removed before
                // DoneCheck so that an empty stack can set Done.
                numberLine.SubmitDrop(cardStack.TopCard.transform);
                LogTrial(false);
                TrialNumber++;
                listOfSelectionValues.Add(numberLine.Selection);
                numberLine.HasBeenDroppedOn = false;
                cardStack.PopAndDestroyTopCard(false);
                // Fill is trials done over 22; for example, 11 trials gives 0.5.
                progressBar.ChangeFillPercent((float)TrialNumber / totalNumberOfTrials);
                // The next card is revealed after invisWaitTime, the same delay the marks take to
                // clear.
                StartCoroutine(WaitThenRevealNext());
                hasDragged = false;
                presentationTime = Epoch.Time;
                DoneCheck();
                firstAnswer = -1;
            }
        }

        /// <summary>
        /// The engine calls this after a trial passes its time limit. The card is marked wrong and
        /// the trial is scored as timed out without changing NumCorrect. WaitThenDestroy removes
        /// the card after half a second and then runs DoneCheck.
        /// </summary>
        public void BurnTrial()
        {
            if (!cardStack.HasCards)
            {
                return;
            }

            cardStack.TopCard.MarkWrong();
            numberLine.NoResponse();
            LogTrial(true);
            TrialNumber++;

            numberLine.HasBeenDroppedOn = false;

            hasDragged = false;

            StartCoroutine(WaitThenDestroy());

            firstAnswer = -1;
        }

        private void DoneCheck()
        {
            // Practice stages never set Done; the engine ends them by checking TrialNumber
            // instead.
            if (!engine.IsPracticeStage)
            {
                if (!cardStack.HasCards)
                {
                    Done = true;

                    
                    // average of the selected values
                    double midVal = 0;
                    foreach(float val in listOfSelectionValues) {
                        midVal += val;
                    }
                    midVal /= listOfSelectionValues.Count;
                    


                }
            }
        }

        IEnumerator WaitThenDestroy()
        {
            yield return new WaitForSeconds(.5f);
            DestroyCards();
            DoneCheck();
        }

        private void DestroyCards()
        {
            cardStack.PopAndDestroyTopCard(true);
            progressBar.ChangeFillPercent((float)TrialNumber / totalNumberOfTrials);
        }

        IEnumerator WaitThenRevealNext()
        {
            yield return new WaitForSeconds(NumberLineMark.invisWaitTime);

            cardStack.TopCard.Obfuscate(false);
        }

        /// <summary>
        /// Checks whether the response is within the correctness threshold.
        /// </summary>
        /// <param name="response">The participant's response</param>
        /// <param name="target">The number the response was trying to reach</param>
        /// <param name="numberLineRange">What range the value was on</param>
        /// <returns>True for correct, false for incorrect</returns>
        private bool CheckAnswerIsWithinCorrectThreshold(float response, float target, int numberLineRange)
        {
            // On the whole-number line (range 1000), target 500 with response 580 gives an error
            // of 8, which is within 10 and so correct. A response of 620 gives 12, which is
            // incorrect.
            if (GetPercentageAbsoluteError(response, target, numberLineRange) <= percentDifferenceForCorrectness)
            {
                return true;
            }

            return false;
        }

        private double GetPercentageAbsoluteError(double response, double target, int numberLineRange)
        {
            // A zero range is replaced by -1 after a warning, so the result is then the absolute
            // difference times 100.
            if (numberLineRange == 0)
            {
                Debug.LogWarning("Number Line Range cannot be 0!");
                numberLineRange = -1;
            }
            return (System.Math.Abs((response - target) / numberLineRange) * 100);
        }

        private void LogTrial(bool timedOut)
        {
            float targetValue = cardStack.TopCard.Value;

            // Get correctness
            bool trialCorrectness = false;
            double errorVal = -1;


            // Timed-out trials keep errorVal at -1 and are neither added to the error list nor
            // counted as correct.
            if (!timedOut)
            {
                // The range is maxValueLog minus minValueLog, for example 1000 - 0 for whole
                // numbers or 1 - 0 for fractions.
                errorVal = GetPercentageAbsoluteError(numberLine.Selection, targetValue, maxValueLog - minValueLog);
                allPercentageAbsoluteErrors.Add(errorVal);

                trialCorrectness = CheckAnswerIsWithinCorrectThreshold(numberLine.Selection, targetValue, maxValueLog - minValueLog);
                NumCorrect += trialCorrectness ? 1 : 0;
            }
        }
    }
}
