/*
 * Runs a two-card "which is larger" comparison game for whole numbers or fractions.
 * MagnitudeComparisonNumberPair parses two number strings, including "a/b" fractions, and records
 * which is larger; MagnitudeComparisonNumberSets holds the fixed practice and assessment pairs.
 * StartTask fills the left and right card stacks from those pairs, Update turns card clicks into
 * answers through the engine's SubmitClicked flag, and DestroyCards removes the answered pair,
 * advances the progress bar and sets Done when an assessment stack runs out. BurnTrial closes a
 * trial without scoring it.
 */
using RALNOFEN.DataStructures.Generic;
using RALNOFEN.Logging;
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.Utility;
using System;

namespace EFMatMagnitude
{
    public class MagnitudeComparisonNumberPair
    {
        public string LargerNumber { get; private set; }
        public string SmallerNumber { get; private set; }
        public float LargerNumberValue { get; private set; }
        public float SmallerNumberValue { get; private set; }

        public string Number1 { get; private set; }
        public string Number2 { get; private set; }
        public float Number1Value { get; private set; }
        public float Number2Value { get; private set; }

        /// <summary>
        /// Each string is either a fraction "numerator/denominator", parsed as two integers and
        /// divided as floats, or a plain number read with Single.Parse; malformed text makes Parse
        /// throw, and a zero denominator yields infinity or NaN instead of an exception.
        /// </summary>
        public MagnitudeComparisonNumberPair(string num1, string num2)
        {
            float value1, value2;
            if (num1.Contains("/"))
            {
                // Only the first two parts of the split are read: "1/8" gives 1 and 8, so the
                // value is 0.125.
                var nums = num1.Split('/');
                var num = Int32.Parse(nums[0]);
                var denom = Int32.Parse(nums[1]);
                value1 = (float)num / (float)denom;
            }
            else
            {
                value1 = Single.Parse(num1);
            }
            if (num2.Contains("/"))
            {
                var nums = num2.Split('/');
                var num = Int32.Parse(nums[0]);
                var denom = Int32.Parse(nums[1]);
                value2 = (float)num / (float)denom;
            }
            else
            {
                value2 = Single.Parse(num2);
            }

            // Equal values fall to the else branch, so num2 is then reported as the larger. For
            // ("850","175"), 850 > 175 makes "850" LargerNumber; for ("2/6","3/6"), 0.333 < 0.5
            // makes "3/6" LargerNumber.
            if (value1 > value2)
            {
                LargerNumber = num1;
                LargerNumberValue = value1;
                SmallerNumber = num2;
                SmallerNumberValue = value2;
            }
            else
            {
                LargerNumber = num2;
                LargerNumberValue = value2;
                SmallerNumber = num1;
                SmallerNumberValue = value1;
            }
            // Number1 and Number2 keep the given order regardless of size; the practice stacks use
            // this order directly.
            Number1 = num1;
            Number2 = num2;
            Number1Value = value1;
            Number2Value = value2;
        }
    }

    public static class MagnitudeComparisonNumberSets
    {

        public enum NumberSet
        {
            WholeNumbers,
            Fractions,
            MAX
        }

        /// <summary>
        /// These bounds are copied only into the task's logging fields; no pair list is checked
        /// against them.
        /// </summary>
        public static int wholeNumbersMinValue = 0;
        public static int wholeNumbersMaxValue = 1000;
        public static int fractionsMinValue = 0;
        public static int fractionsMaxValue = 1;

        /// <summary>
        /// Two practice pairs per set, matching totalNumberOfPracticeTrials, which StartTask
        /// indexes directly.
        /// </summary>
        public static List<MagnitudeComparisonNumberPair> wholeNumbersPractice = new List<MagnitudeComparisonNumberPair>(){
            new MagnitudeComparisonNumberPair("25", "70"),
            new MagnitudeComparisonNumberPair("850","175")
        };


        /// <summary>
        /// 24 pairs, twelve three-digit then twelve two-digit, one per assessment trial when
        /// totalNumberOfTrials is 24.
        /// </summary>
        public static List<MagnitudeComparisonNumberPair> wholeNumbers = new List<MagnitudeComparisonNumberPair>(){
            new MagnitudeComparisonNumberPair("226","913"),
            new MagnitudeComparisonNumberPair("402","835"),
            new MagnitudeComparisonNumberPair("240","346"),
            new MagnitudeComparisonNumberPair("613","690"),
            new MagnitudeComparisonNumberPair("103","874"),
            new MagnitudeComparisonNumberPair("352","962"),
            new MagnitudeComparisonNumberPair("475","760"),
            new MagnitudeComparisonNumberPair("586","721"),
            new MagnitudeComparisonNumberPair("201","821"),
            new MagnitudeComparisonNumberPair("284","824"),
            new MagnitudeComparisonNumberPair("542","863"),
            new MagnitudeComparisonNumberPair("329","391"),

            new MagnitudeComparisonNumberPair("19","91"),
            new MagnitudeComparisonNumberPair("23","46"),
            new MagnitudeComparisonNumberPair("59","87"),
            new MagnitudeComparisonNumberPair("12","15"),
            new MagnitudeComparisonNumberPair("21","84"),
            new MagnitudeComparisonNumberPair("32","73"),
            new MagnitudeComparisonNumberPair("41","62"),
            new MagnitudeComparisonNumberPair("42","48"),
            new MagnitudeComparisonNumberPair("11","79"),
            new MagnitudeComparisonNumberPair("41","85"),
            new MagnitudeComparisonNumberPair("57","93"),
            new MagnitudeComparisonNumberPair("71","79")
        };

        public static List<MagnitudeComparisonNumberPair> fractionsPractice = new List<MagnitudeComparisonNumberPair>(){
            new MagnitudeComparisonNumberPair("1/8", "7/8"),
            new MagnitudeComparisonNumberPair("2/3","1/2")
        };

        /// <summary>
        /// 24 pairs: twelve sharing a denominator, then twelve with different denominators, such as
        /// 4/10 against 7/14 (0.4 against 0.5).
        /// </summary>
        public static List<MagnitudeComparisonNumberPair> fractions = new List<MagnitudeComparisonNumberPair>(){
            new MagnitudeComparisonNumberPair("1/12","9/12"),
            new MagnitudeComparisonNumberPair("2/11","10/11"),
            new MagnitudeComparisonNumberPair("1/4","3/4"),
            new MagnitudeComparisonNumberPair("3/8","4/8"),
            new MagnitudeComparisonNumberPair("5/12","10/12"),
            new MagnitudeComparisonNumberPair("2/10","8/10"),
            new MagnitudeComparisonNumberPair("2/6","3/6"),
            new MagnitudeComparisonNumberPair("3/7","5/7"),
            new MagnitudeComparisonNumberPair("4/9","6/9"),
            new MagnitudeComparisonNumberPair("10/15","12/15"),
            new MagnitudeComparisonNumberPair("3/5","4/5"),
            new MagnitudeComparisonNumberPair("11/14","13/14"),

            new MagnitudeComparisonNumberPair("2/9","2/3"),
            new MagnitudeComparisonNumberPair("3/6","4/5"),
            new MagnitudeComparisonNumberPair("2/5","2/3"),
            new MagnitudeComparisonNumberPair("1/8","1/6"),
            new MagnitudeComparisonNumberPair("2/8","4/6"),
            new MagnitudeComparisonNumberPair("3/8","1/2"),
            new MagnitudeComparisonNumberPair("2/5","5/6"),
            new MagnitudeComparisonNumberPair("4/10","7/14"),
            new MagnitudeComparisonNumberPair("6/8","10/11"),
            new MagnitudeComparisonNumberPair("1/5","8/9"),
            new MagnitudeComparisonNumberPair("1/6","10/12"),
            new MagnitudeComparisonNumberPair("1/7","6/9")
        };
    }

    public class MagnitudeComparisonTask : MonoBehaviour
    {
        /// <summary>
        /// Set only in DestroyCards, once the left stack empties outside the practice stage.
        /// </summary>
        public bool Done { get; private set; }
        [SerializeField] private MagnitudeComparisonEngine engine;
        [SerializeField] private MagnitudeComparisonCardStack leftCardStack;
        [SerializeField] private MagnitudeComparisonCardStack rightCardStack;
        [SerializeField] private ProgressBar progressBar;
        /// <summary>
        /// Used only to choose which side shows the larger number in assessment trials.
        /// </summary>
        private System.Random rand = new System.Random();
        public const int totalNumberOfPracticeTrials = 2;
        /// <summary>
        /// Number of assessment trials and the divisor for the progress bar fill.
        /// </summary>
        private const int totalNumberOfTrials = 24;
        public int trialNumber;
        public int numCorrect;
        public int numIncorrect;
        /// <summary>
        /// Both timestamps come from Epoch.Time; presentationTime is reset after each answer.
        /// </summary>
        private double startTime;
        private double presentationTime;
        /// <summary>
        /// -1 until an assessment with a recognised number set copies that set's bounds in.
        /// </summary>
        private int minValueLog = -1;
        private int maxValueLog = -1;
        private MagnitudeComparisonNumberSets.NumberSet numberSetForLogging;

        public void StartTask(Sprite customCardImage, bool isPractice, MagnitudeComparisonNumberSets.NumberSet numberSet)
        {
            // Clears any cards and the trial and correct counts from an earlier run before loading
            // new stacks.
            leftCardStack.Clear();
            rightCardStack.Clear();
            trialNumber = 0;
            numCorrect = 0;

            List<string> list1 = new List<string>();
            List<string> list2 = new List<string>();
            DepletableBag<MagnitudeComparisonNumberPair> depletableBag = new DepletableBag<MagnitudeComparisonNumberPair>();
            List<MagnitudeComparisonNumberPair> pairList = new List<MagnitudeComparisonNumberPair>();

            // isPractice chooses which list fills pairList or the bag, but the loading loop below
            // is chosen by engine.IsPracticeStage, so the two must agree: with isPractice false
            // pairList stays empty and the practice loop's indexing throws.
            if (isPractice)
            {
                if (numberSet == MagnitudeComparisonNumberSets.NumberSet.WholeNumbers)
                {
                    pairList = new List<MagnitudeComparisonNumberPair>(MagnitudeComparisonNumberSets.wholeNumbersPractice);
                }
                else if (numberSet == MagnitudeComparisonNumberSets.NumberSet.Fractions)
                {
                    pairList = new List<MagnitudeComparisonNumberPair>(MagnitudeComparisonNumberSets.fractionsPractice);
                }
                else
                {
                    // An unrecognised set, such as MAX, falls back to whole numbers and is logged;
                    // in assessment the logging bounds then keep their previous values.
                    pairList = new List<MagnitudeComparisonNumberPair>(MagnitudeComparisonNumberSets.wholeNumbersPractice);
                    Debug.Log(string.Format("Unrecognized NumberSet {0}", numberSet));
                }
            }
            else
            {
                if (numberSet == MagnitudeComparisonNumberSets.NumberSet.WholeNumbers)
                {
                    depletableBag = new DepletableBag<MagnitudeComparisonNumberPair>(MagnitudeComparisonNumberSets.wholeNumbers);
                    minValueLog = MagnitudeComparisonNumberSets.wholeNumbersMinValue;
                    maxValueLog = MagnitudeComparisonNumberSets.wholeNumbersMaxValue;
                }
                else if (numberSet == MagnitudeComparisonNumberSets.NumberSet.Fractions)
                {
                    depletableBag = new DepletableBag<MagnitudeComparisonNumberPair>(MagnitudeComparisonNumberSets.fractions);
                    minValueLog = MagnitudeComparisonNumberSets.fractionsMinValue;
                    maxValueLog = MagnitudeComparisonNumberSets.fractionsMaxValue;
                }
                else
                {
                    depletableBag = new DepletableBag<MagnitudeComparisonNumberPair>(MagnitudeComparisonNumberSets.wholeNumbers);
                    Debug.Log(string.Format("Unrecognized NumberSet {0}", numberSet));
                }
            }

            numberSetForLogging = numberSet;

            // AutoRefill is turned on before any draw; the assessment loop draws
            // totalNumberOfTrials pairs, as many as each 24-pair list holds.
            depletableBag.AutoRefill = true;

            if (engine.IsPracticeStage)
            {
                progressBar.gameObject.SetActive(false);
                // Walks the two practice pairs from last to first, always putting Number1 on the
                // left and Number2 on the right.
                for (int index = totalNumberOfPracticeTrials - 1; index >= 0; index--)
                {
                    var pair = pairList[index];
                    list1.Add(pair.Number1);
                    list2.Add(pair.Number2);
                }
            }
            else
            {
                progressBar.gameObject.SetActive(true);
                int count = 0;
                for (int i = 0; i < totalNumberOfTrials; i++)
                {
                    var pair = depletableBag.PopNext();
                    // A coin flip puts the larger number on the left, but at most
                    // totalNumberOfTrials / 2 = 12 times; once 12 left-larger trials are used,
                    // every remaining pair puts the larger number on the right. If the first 12
                    // flips all come up 0, trials 13 to 24 are all right-larger.
                    if (rand.Next(0, 2) == 0 && count < totalNumberOfTrials / 2)
                    {
                        list1.Add(pair.LargerNumber);
                        list2.Add(pair.SmallerNumber);
                        count++;
                    }
                    else
                    {
                        list1.Add(pair.SmallerNumber);
                        list2.Add(pair.LargerNumber);
                    }
                }
            }

            // Both stacks receive lists of equal length, so their top cards stay paired trial by
            // trial.
            leftCardStack.LoadStack(list1, customCardImage);
            rightCardStack.LoadStack(list2, customCardImage);
            // The progress bar is reset only for assessment; it is hidden during the practice
            // stage.
            if (!isPractice) progressBar.ChangeFillPercent(0.0f);
            startTime = Epoch.Time;
            presentationTime = Epoch.Time;
        }

        void Update()
        {
            // Scores whichever top card is selected: correct when its value is at least the
            // other's, so equal values count as correct. With neither card selected the call does
            // nothing.
            void SubmitAnswer()
            {
                if (leftCardStack.TopCard.IsSelected)
                {
                    var value1 = leftCardStack.TopCard.Value;
                    var textValue1 = leftCardStack.TopCard.TextValue;
                    var value2 = rightCardStack.TopCard.Value;
                    var textValue2 = rightCardStack.TopCard.TextValue;
                    bool correct = value1 >= value2 ? true : false;

                    if (correct)
                    {
                        numCorrect++;
                    }
                    else
                    {
                        numIncorrect++;
                    }

                    // Feedback is shown only in the practice stage, but the counts and trialNumber
                    // advance in both stages.
                    if (engine.IsPracticeStage)
                    {
                        engine.StartFeedbackCoroutine(correct);
                    }

                    var actionTime = Epoch.Time;
                    var isPractice = engine.IsPracticeStage;

                    trialNumber++;

                    // Both top cards are marked Disabled before removal; in submit mode they are
                    // destroyed at once, otherwise after the half-second delay in WaitThenDestroy.
                    leftCardStack.TopCard.Disabled = true;
                    rightCardStack.TopCard.Disabled = true;

                    if (engine.SubmitMode)
                    {
                        DestroyCards();
                    }
                    else
                    {
                        StartCoroutine(WaitThenDestroy());
                    }

                    presentationTime = Epoch.Time;
                }
                else if (rightCardStack.TopCard.IsSelected)
                {
                    var value1 = leftCardStack.TopCard.Value;
                    var textValue1 = leftCardStack.TopCard.TextValue;
                    var value2 = rightCardStack.TopCard.Value;
                    var textValue2 = rightCardStack.TopCard.TextValue;
                    // Mirror of the left branch, comparing the right value against the left.
                    bool correct = value2 >= value1 ? true : false;

                    if (correct)
                    {
                        numCorrect++;
                    }
                    else
                    {
                        numIncorrect++;
                    }

                    if (engine.IsPracticeStage)
                    {
                        engine.StartFeedbackCoroutine(correct);
                    }

                    var actionTime = Epoch.Time;
                    var isPractice = engine.IsPracticeStage;

                    trialNumber++;

                    leftCardStack.TopCard.Disabled = true;
                    rightCardStack.TopCard.Disabled = true;

                    if (engine.SubmitMode)
                    {
                        DestroyCards();
                    }
                    else
                    {
                        StartCoroutine(WaitThenDestroy());
                    }

                    presentationTime = Epoch.Time;
                }
            }

            // In submit mode Disabled is cleared on both top cards every frame while the left
            // stack has a top card; outside submit mode it stays as set after an answer until the
            // pair is removed.
            if (engine.SubmitMode && leftCardStack.TopCard != null)
            {
                leftCardStack.TopCard.Disabled = false;
                rightCardStack.TopCard.Disabled = false;
            }

            // A click selects that card, deselects the other and clears the click flag; without
            // submit mode the click also raises SubmitClicked, so the answer is submitted in the
            // same frame. The left card is checked first, so if both were clicked the right click
            // waits for a later frame.
            if (leftCardStack.HasCards && leftCardStack.TopCard.PointerHasBeenClicked)
            {
                leftCardStack.TopCard.Select(true);
                rightCardStack.TopCard.Select(false);
                leftCardStack.TopCard.ResetPointerClick();
                if (!engine.SubmitMode)
                {
                    engine.SubmitClicked = true;
                }
            }
            else if (rightCardStack.HasCards && rightCardStack.TopCard.PointerHasBeenClicked)
            {
                rightCardStack.TopCard.Select(true);
                leftCardStack.TopCard.Select(false);
                rightCardStack.TopCard.ResetPointerClick();
                if (!engine.SubmitMode)
                {
                    engine.SubmitClicked = true;
                }
            }

            // Both remaining branches submit and clear the flag, so in either mode a raised
            // SubmitClicked leads to one SubmitAnswer call.
            if (!engine.SubmitClicked) return;

            if (engine.SubmitMode && (engine.SubmitClicked))
            {
                SubmitAnswer();
                engine.SubmitClicked = false;
            }
            else if (!engine.SubmitMode)
            {
                SubmitAnswer();
                engine.SubmitClicked = false;
            }
        }

        /// <summary>
        /// Closes the current trial without touching numCorrect or numIncorrect: both cards are
        /// marked wrong, trialNumber advances, and the pair is removed after the usual half-second
        /// delay.
        /// </summary>
        public void BurnTrial()
        {
            leftCardStack.TopCard.MarkWrong();
            rightCardStack.TopCard.MarkWrong();

            var value1 = leftCardStack.TopCard.Value;
            var textValue1 = leftCardStack.TopCard.TextValue;
            var value2 = rightCardStack.TopCard.Value;
            var textValue2 = rightCardStack.TopCard.TextValue;

            var isPractice = engine.IsPracticeStage;

            trialNumber++;

            StartCoroutine(WaitThenDestroy());
        }

        public void LogEndOfTask()
        {
        }

        /// <summary>
        /// Unity coroutine: waits half a second of scaled time, then removes the pair.
        /// </summary>
        IEnumerator<WaitForSeconds> WaitThenDestroy()
        {
            yield return new WaitForSeconds(0.5f);
            DestroyCards();
        }

        private void DestroyCards()
        {
            leftCardStack.PopAndDestroyTopCard(true);
            rightCardStack.PopAndDestroyTopCard(true);
            // Fill is trials answered over 24, so after 6 trials the bar shows 0.25; it is updated
            // even in practice, where the bar is hidden.
            progressBar.ChangeFillPercent(trialNumber / (float)totalNumberOfTrials);
            if (!engine.IsPracticeStage)
            {
                // Only the left stack is checked, as both stacks hold the same number of cards.
                if (!leftCardStack.HasCards)
                {
                    Done = true;
                }
            }
        }
    }
}
