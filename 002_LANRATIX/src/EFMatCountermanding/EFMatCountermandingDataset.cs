/*
 * Defines the datasets of countermanding trials and the generator that orders their stimuli. Each
 * concrete subclass overrides one CreateTrials overload to set its DatasetId, fill Trials through
 * GenerateSequence and set Count from the result, then returns itself so the caller can cast and
 * store it in one expression. GenerateSequence passes per-stim counts to a nested generator built
 * on ElementTypeSequenceGenerator, which asks TestElement whether each proposed element may come
 * next. TestElement limits how many consecutive trials share a side or a target type, and
 * InitializeAttempt loosens that limit on each new attempt until it tells the base to give up.
 */
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.Mathematics;
using RALNOFEN.Utility;
using TaskPattern;
using EFMatCongruency;


namespace EFMatCountermanding
{
    public class EFMatCountermandingDatasetTargetPractice : EFMatCountermandingDataset
    {
        public override EFMatCountermandingDataset CreateTrials(
            int targetCountEachSide, int nonTargetCountEachSid)
        {
            DatasetId = "targetpractice";
            // Targets only: the count is used for both TargetLeft and TargetRight and the
            // non-target argument is ignored, so a count of 4 gives 8 trials.
            Trials = GenerateSequence(targetCountEachSide, 0);

            Count = Trials.Count;

            return this;
        }
    }

    public class EFMatCountermandingDatasetTargetRemedialPractice : EFMatCountermandingDataset
    {
        public override EFMatCountermandingDataset CreateTrials(
            int targetCountEachSide, int nonTargetCountEachSid)
        {
            DatasetId = "targetremedial";
            Trials = GenerateSequence(targetCountEachSide, 0);

            Count = Trials.Count;

            return this;
        }
    }

    public class EFMatCountermandingDatasetTargetAssessment : EFMatCountermandingDataset
    {
        public override EFMatCountermandingDataset CreateTrials(
            int targetCountEachSide, int nonTargetCountEachSid)
        {
            // The data source looks this dataset up by exactly this string, underscore included.
            DatasetId = "target_assessment";
            Trials = GenerateSequence(targetCountEachSide, 0);

            Debug.Log("creating trials -- count: " + Trials.Count + "\n");

            Count = Trials.Count;

            return this;
        }
    }

    public class EFMatCountermandingDatasetNonTargetPractice : EFMatCountermandingDataset
    {
        public override EFMatCountermandingDataset CreateTrials(
            int targetCountEachSide, int nonTargetCountEachSid)
        {
            DatasetId = "nontargetpractice";
            // Non-targets only: the count goes to both NonTargetLeft and NonTargetRight and the
            // target argument is ignored.
            Trials = GenerateSequence(0, nonTargetCountEachSid);

            Count = Trials.Count;

            return this;
        }
    }

    public class EFMatCountermandingDatasetNonTargetRemedialPractice : EFMatCountermandingDataset
    {
        public override EFMatCountermandingDataset CreateTrials(
            int targetCountEachSide, int nonTargetCountEachSid)
        {
            DatasetId = "nontargetremedial";
            Trials = GenerateSequence(0, nonTargetCountEachSid);

            Count = Trials.Count;

            return this;
        }
    }

    public class EFMatCountermandingDatasetNonTargetAssessment : EFMatCountermandingDataset
    {
        public override EFMatCountermandingDataset CreateTrials(
            int targetCountEachSide, int nonTargetCountEachSid)
        {
            DatasetId = "nontargetassessment";
            Trials = GenerateSequence(0, nonTargetCountEachSid);

            Count = Trials.Count;

            return this;
        }
    }

    public class EFMatCountermandingDatasetMixedPractice : EFMatCountermandingDataset
    {
        public override EFMatCountermandingDataset CreateTrials(
            int targetLeftCount, int targetRightCount, int nonTargetLeftCount, int nonTargetRightCount)
        {
            DatasetId = "mixedpractice";
            // Mixed sets take a separate count for each of the four stims, so the two sides or the
            // two types can be unbalanced.
            Trials = GenerateSequence(targetLeftCount, targetRightCount, nonTargetLeftCount, nonTargetRightCount);

            Count = Trials.Count;

            return this;
        }
    }

    public class EFMatCountermandingDatasetMixedRemedialPractice : EFMatCountermandingDataset
    {
        public override EFMatCountermandingDataset CreateTrials(
            int targetLeftCount, int targetRightCount, int nonTargetLeftCount, int nonTargetRightCount)
        {
            DatasetId = "mixedremedial";
            Trials = GenerateSequence(targetLeftCount, targetRightCount, nonTargetLeftCount, nonTargetRightCount);

            Count = Trials.Count;

            return this;
        }
    }

    public class EFMatCountermandingDatasetMixedAssessment : EFMatCountermandingDataset
    {
        public override EFMatCountermandingDataset CreateTrials(
            int targetLeftCount, int targetRightCount, int nonTargetLeftCount, int nonTargetRightCount)
        {
            DatasetId = "mixedassessment";
            Trials = GenerateSequence(targetLeftCount, targetRightCount, nonTargetLeftCount, nonTargetRightCount);

            Count = Trials.Count;

            return this;
        }
    }

    public class EFMatCountermandingTaskOnlyAssessment : EFMatCountermandingDataset
    {
        public override EFMatCountermandingDataset CreateTrials(
            int targetLeftCount, int targetRightCount, int nonTargetLeftCount, int nonTargetRightCount)
        {
            DatasetId = "taskOnly";
            // Generated the same way as the mixed assessment and told apart only by its id.
            Trials = GenerateSequence(targetLeftCount, targetRightCount, nonTargetLeftCount, nonTargetRightCount);

            Count = Trials.Count;

            return this;
        }
    }

    // all EFMatCountermanding datasets inherit this class
    public class EFMatCountermandingDataset : EFMatCongruencyDataset
    {
        /// <summary>
        /// Key under which the data source stores this dataset; each subclass assigns a distinct
        /// value.
        /// </summary>
        public string DatasetId { get; protected set; }
        /// <summary>
        /// Unset until a subclass's CreateTrials runs; the item configurator indexes it by trial
        /// number.
        /// </summary>
        public List<EFMatCongruencyDatasetItem> Trials { get; protected set; }

        // Create a dataset with the specified number of each target/nonTarget-sides
        // {leftTarget, rightTarget, leftNonTarget, rightNonTarget}
        public virtual EFMatCountermandingDataset CreateTrials(
            int targetCountEachSide, int nonTargetCountEachSid)
        {
            // The base versions generate nothing and return the dataset unchanged; each subclass
            // overrides the overload that its data source helper calls.
            return this;
        }

        public virtual EFMatCountermandingDataset CreateTrials(
            int targetLeftCount, int targetRightCount, int nonTargetLeftCount, int nonTargetRightCount)
        {
            return this;
        }

        /// <summary>
        /// The two-count form repeats each count for both sides through the generator's
        /// two-argument constructor.
        /// </summary>
        protected List<EFMatCongruencyDatasetItem> GenerateSequence(int targetCountEachSide, int nonTargetCountEachSid)
        {
            DogsAndMonkeysSequenceGenerator sg = new DogsAndMonkeysSequenceGenerator(targetCountEachSide, nonTargetCountEachSid);
            return sg.GenerateStimList();
        }

        protected List<EFMatCongruencyDatasetItem> GenerateSequence(int targetLeftCount, int targetRightCount, int nonTargetLeftCount, int nonTargetRightCount)
        {
            DogsAndMonkeysSequenceGenerator sg = new DogsAndMonkeysSequenceGenerator(targetLeftCount, targetRightCount, nonTargetLeftCount, nonTargetRightCount);
            return sg.GenerateStimList();
        }

        /// <summary>
        /// Turns four per-stim counts into an ordered list of stims under limits on repeated sides
        /// and types.
        /// </summary>
        class DogsAndMonkeysSequenceGenerator : ElementTypeSequenceGenerator
        {
            /// <summary>
            /// Sum of all four counts; the last attempt sets both limits to it, which turns the run
            /// checks off.
            /// </summary>
            readonly int totalTrialCount;
            readonly bool enforceTypeCondition;
            readonly bool enforceSideCondition;

            /// <summary>
            /// Shorthand constructors: one count for all four stims, or one count per type repeated
            /// for left and right.
            /// </summary>
            public DogsAndMonkeysSequenceGenerator(int countPerStim) : this(countPerStim, countPerStim, countPerStim, countPerStim) { }
            public DogsAndMonkeysSequenceGenerator(int targetCountEachSide, int nonTargetCountEachSide) :
                this(targetCountEachSide, targetCountEachSide, nonTargetCountEachSide, nonTargetCountEachSide) { }

            /// <summary>
            /// Starting limits only; InitializeAttempt resets both before every attempt.
            /// </summary>
            int maxSameSide = 3;
            int maxSameType = 3;

            /// <summary>
            /// Counts go to the base in the order target-left, target-right, non-target-left,
            /// non-target-right, and every generated int is later cast straight to Stim, so these
            /// array positions are read as Stim values.
            /// </summary>
            public DogsAndMonkeysSequenceGenerator(int targetLeftCount, int targetRightCount, int nonTargetLeftCount, int nonTargetRightCount) :
                base(new int[] {
                    targetLeftCount, targetRightCount, nonTargetLeftCount, nonTargetRightCount
                    })
            {
                // unless there are trials of both types, no need to worry about when types repeat:
                enforceTypeCondition = (targetLeftCount + targetRightCount > 0) && (nonTargetLeftCount + nonTargetRightCount > 0);
                // unless there are trials on both sides, no need to worry about when sides repeat:
                enforceSideCondition = (targetLeftCount + nonTargetLeftCount > 0) && (targetRightCount + nonTargetRightCount > 0);

                // we have to handle a total count specially lest we force repeats unnecessarily in
                // special cases, so we need it here:
                totalTrialCount = targetLeftCount + targetRightCount + nonTargetLeftCount + nonTargetRightCount;
            }

            /// <summary>
            /// Runs the base generator and wraps each int in a new dataset item with that stim,
            /// keeping order and count.
            /// </summary>
            public List<EFMatCongruencyDatasetItem> GenerateStimList()
            {
                List<int> sequence = GenerateFullList();
                List<EFMatCongruencyDatasetItem> stimList = new List<EFMatCongruencyDatasetItem>();

                for (int i = 0; i < sequence.Count; i++)
                {
                    stimList.Add(new EFMatCongruencyDatasetItem() { stim = (EFMatCongruencyDatasetItem.Stim)sequence[i] });
                }

                return stimList;
            }

            /// <summary>
            /// Attempts 0 to 3 set the longest allowed run to 3, 4, 6 and then the total trial
            /// count; from attempt 4 on it returns false. The base InitializeAttempt is called only
            /// for accepted attempts, after the limits are set.
            /// </summary>
            protected override bool InitializeAttempt(int attemptNumber)
            {
                // planner: we will use a strict counting algorithm to construct the sequence, and we need to
                // eventually produce an error if the constraint cannot be met.  We define increasing levels
                // of strictness, and anytime we give up on a strictness level the next level is tried.
                // anytime we cannot find a value to fit the constraint, we abort the attempt, return false, and
                // the super class will start over again and call our InitializeAttempt to try the next strictness
                switch (attemptNumber)
                {
                    case 0:
                        maxSameSide = maxSameType = 3;
                        break;
                    case 1:
                        maxSameSide = maxSameType = 4;
                        break;
                    case 2:
                        maxSameSide = maxSameType = 6;
                        break;
                    case 3:
                        // With 10 trials the limit becomes 10, and a candidate is never tested
                        // against 10 placed items, so both run checks are skipped.
                        maxSameSide = maxSameType = totalTrialCount;
                        break; // 'random'
                    default: // we give up
                        return false;
                }

                base.InitializeAttempt(attemptNumber);

                return true;
            }

            /// <summary>
            /// Returns true when the candidate may be appended. A limit of 3 rejects a fourth in a
            /// row: after TargetLeft, NonTargetLeft, TargetLeft, a NonTargetLeft candidate fails
            /// the side check because the last three are all left, while either right stim passes
            /// it.
            /// </summary>
            protected override bool TestElement(int elementType)
            {
                EFMatCongruencyDatasetItem.Stim stimType = (EFMatCongruencyDatasetItem.Stim)elementType;

                bool isFail = false;

                // Position the candidate would take, equal to the number of items already placed;
                // below the limit no run can yet be too long.
                int currentIndex = CurrentSequence.Count;

                if (enforceSideCondition && (currentIndex >= (maxSameSide)))
                {
                    // fail if the last maxSameSide elements are all on the same side as this one
                    isFail = true;

                    // Walks back over the last maxSameSide items; a single item on the other side
                    // clears the candidate.
                    for (int i = 1; i <= (maxSameSide); ++i)
                    {
                        if (!StimMatchesSide(stimType, (EFMatCongruencyDatasetItem.Stim)CurrentSequence[currentIndex - i]))
                        {
                            //if the last maxSameSide don't match, we're good because constraint cannot be violated:
                            isFail = false;
                            break;
                        }
                    }
                }


                // Runs only when the side check passed, so a candidate must satisfy both checks to
                // be accepted.
                if (!isFail && enforceTypeCondition && (currentIndex >= (maxSameType)))
                {
                    // fail if the last maxSameType elements are all of the same type as this one
                    isFail = true;

                    for (int i = 1; i <= (maxSameType); ++i)
                    {
                        if (!StimMatchesType(stimType, (EFMatCongruencyDatasetItem.Stim)CurrentSequence[currentIndex - i]))
                        {

                            isFail = false;
                            break;
                        }
                    }
                }
                // return pass:
                return !isFail;
            }
        }

        /// <summary>
        /// Two stims share a side when both or neither are one of the two Right values; anything
        /// not Right counts as left.
        /// </summary>
        static bool StimMatchesSide(EFMatCongruencyDatasetItem.Stim a, EFMatCongruencyDatasetItem.Stim b)
        {
            return StimIsRight(a) == StimIsRight(b);
        }

        /// <summary>
        /// Two stims share a type when both or neither are one of the two Target values.
        /// </summary>
        static bool StimMatchesType(EFMatCongruencyDatasetItem.Stim a, EFMatCongruencyDatasetItem.Stim b)
        {
            return StimIsTarget(a) == StimIsTarget(b);
        }
        static bool StimIsTarget(EFMatCongruencyDatasetItem.Stim a)
        {
            return (a == EFMatCongruencyDatasetItem.Stim.TargetLeft ||
                a == EFMatCongruencyDatasetItem.Stim.TargetRight);
        }
        static bool StimIsRight(EFMatCongruencyDatasetItem.Stim a)
        {
            return (a == EFMatCongruencyDatasetItem.Stim.TargetRight ||
                a == EFMatCongruencyDatasetItem.Stim.NonTargetRight);
        }
    }
}
