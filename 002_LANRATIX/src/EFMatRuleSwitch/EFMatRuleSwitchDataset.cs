/*
 * Base type for rule-switch datasets. Subclasses override one of the two CreateTrials overloads to
 * fill Trials, using GenerateSequence for a stimulus list and CreateTrial to record each trial.
 * CreateTrial appends each trial's (problem type, shape, color) to TrialList, and Evaluate builds
 * an evaluator from the first entry in that list. The nested generator gives each of eight trial
 * types an element index; the types cover every mix of Color/Shape problem, Square/Circle and
 * Blue/Red. It rejects any candidate element that would extend a run of matching attributes beyond
 * four.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Mathematics;
using EFMatCongruency;
using UnityEngine;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDataset : EFMatCongruencyDataset
    {
        public string DatasetId { get; protected set; }

        public List<EFMatCongruencyDatasetItem> Trials { get; protected set; }
        /// <summary>
        /// This list grows with each CreateTrial call and nothing in this class clears it, so
        /// repeated trial creation on one instance keeps adding entries.
        /// </summary>
        public List<(EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor)> TrialList = new List<(EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor)>();
        public double PreTaskTime { get; protected set; }
        public EFMatRuleSwitchTrialEvaluator Evaluator { get; private set; }

        /// <summary>
        /// The base version leaves Trials unset and returns the same instance. The data source
        /// casts the result to the concrete subtype, which works when an override returns this.
        /// </summary>
        public virtual EFMatRuleSwitchDataset CreateTrials(double preTaskTime)
        {
            return this;
        }

        /// <summary>
        /// The data source calls this overload for assessment-style datasets. The base version
        /// ignores all of its arguments.
        /// </summary>
        public virtual EFMatRuleSwitchDataset CreateTrials(double preTaskTime, bool colorFirstAssessment, int mixedSetCount, int colorProblemCount, int shapeProblemCount, bool isOnlyOne)
        {
            return this;
        }

        private EFMatRuleSwitchTrialEvaluator CreateEvaluator((EFMatCongruencyDatasetItem.ProblemType type, EFMatCongruencyDatasetItem.StimShape shape, EFMatCongruencyDatasetItem.StimColor color) targetSequence)
        {
            return new EFMatRuleSwitchTrialEvaluator(targetSequence);
        }

        /// <summary>
        /// colorProblemCount becomes the count for each of the four Color trial types and
        /// shapeProblemCount the count for each Shape type; for example (2, 3) requests 2 of each
        /// Color type and 3 of each Shape type. isOnlyOne turns off the problem-type run check in
        /// TestElement.
        /// </summary>
        protected List<EFMatCongruencyDatasetItem> GenerateSequence(int colorProblemCount, int shapeProblemCount, bool isOnlyOne)
        {
            var generator = new RuleSwitchSequenceGenerator(colorProblemCount, shapeProblemCount, isOnlyOne);

            return generator.GenerateStimList();
        }
        /// <summary>
        /// All eight trial types get mixedSetCount, and the problem-type run check stays on.
        /// </summary>
        protected List<EFMatCongruencyDatasetItem> GenerateSequence(int mixedSetCount)
        {
            var generator = new RuleSwitchSequenceGenerator(mixedSetCount);

            return generator.GenerateStimList();
        }


        /// <summary>
        /// Records the triple before it returns a fresh item, and Evaluate later uses the first
        /// triple recorded.
        /// </summary>
        protected EFMatCongruencyDatasetItem CreateTrial(EFMatCongruencyDatasetItem.ProblemType problemType, EFMatCongruencyDatasetItem.StimShape stimShape, EFMatCongruencyDatasetItem.StimColor stimColor)
        {
            TrialList.Add((problemType, stimShape, stimColor));

            return new EFMatCongruencyDatasetItem()
            {
                problemType = problemType,
                stimShape = stimShape,
                stimColor = stimColor
            };
        }

        public void Evaluate()
        {
            // With no recorded trials, Evaluator keeps its previous value, which is null on a new
            // instance.
            if (TrialList.Count == 0)
            {
                return;
            }

            var first = TrialList.First();
            // Only the first trial becomes the target, and the evaluator constructor throws if its
            // problem type is MAX.
            Evaluator = CreateEvaluator(first);
        }

        private class RuleSwitchSequenceGenerator : ElementTypeSequenceGenerator
        {
            /// <summary>
            /// Only the three-argument constructor sets this. When true, TestElement skips the
            /// problem-type check but still limits runs of the same shape or color.
            /// </summary>
            private bool generateOnlyShapeOrOnlyColor;
            public RuleSwitchSequenceGenerator(int mixedSet) : this(mixedSet, mixedSet, mixedSet, mixedSet, mixedSet, mixedSet, mixedSet, mixedSet)
            {
            }

            /// <summary>
            /// This order must match the count order in the eight-argument constructor. Indices 0–3
            /// are Color problems and 4–7 are Shape problems, each group ordered Square/Blue,
            /// Square/Red, Circle/Blue, Circle/Red.
            /// </summary>
            private static readonly EFMatCongruencyDatasetItem[] trialTypes = new[]
            {
                new EFMatCongruencyDatasetItem(){ problemType = EFMatCongruencyDatasetItem.ProblemType.Color, stimShape = EFMatCongruencyDatasetItem.StimShape.Square, stimColor = EFMatCongruencyDatasetItem.StimColor.Blue},
                new EFMatCongruencyDatasetItem(){ problemType = EFMatCongruencyDatasetItem.ProblemType.Color, stimShape = EFMatCongruencyDatasetItem.StimShape.Square, stimColor = EFMatCongruencyDatasetItem.StimColor.Red},
                new EFMatCongruencyDatasetItem(){ problemType = EFMatCongruencyDatasetItem.ProblemType.Color, stimShape = EFMatCongruencyDatasetItem.StimShape.Circle, stimColor = EFMatCongruencyDatasetItem.StimColor.Blue},
                new EFMatCongruencyDatasetItem(){ problemType = EFMatCongruencyDatasetItem.ProblemType.Color, stimShape = EFMatCongruencyDatasetItem.StimShape.Circle, stimColor = EFMatCongruencyDatasetItem.StimColor.Red},

                new EFMatCongruencyDatasetItem(){ problemType = EFMatCongruencyDatasetItem.ProblemType.Shape, stimShape = EFMatCongruencyDatasetItem.StimShape.Square, stimColor = EFMatCongruencyDatasetItem.StimColor.Blue},
                new EFMatCongruencyDatasetItem(){ problemType = EFMatCongruencyDatasetItem.ProblemType.Shape, stimShape = EFMatCongruencyDatasetItem.StimShape.Square, stimColor = EFMatCongruencyDatasetItem.StimColor.Red},
                new EFMatCongruencyDatasetItem(){ problemType = EFMatCongruencyDatasetItem.ProblemType.Shape, stimShape = EFMatCongruencyDatasetItem.StimShape.Circle, stimColor = EFMatCongruencyDatasetItem.StimColor.Blue},
                new EFMatCongruencyDatasetItem(){ problemType = EFMatCongruencyDatasetItem.ProblemType.Shape, stimShape = EFMatCongruencyDatasetItem.StimShape.Circle, stimColor = EFMatCongruencyDatasetItem.StimColor.Red}
            };

            /// <summary>
            /// Each count's position in the array is the element type index that TestElement and
            /// GenerateStimList look up in trialTypes.
            /// </summary>
            public RuleSwitchSequenceGenerator(int colorSquareBlue, int colorSquareRed, int colorCircleBlue, int colorCircleRed, int shapeSquareBlue, int shapeSquareRed, int shapeCircleBlue, int shapeCircleRed)
                : base(new[]
                {
                    colorSquareBlue,
                    colorSquareRed,
                    colorCircleBlue,
                    colorCircleRed,
                    shapeSquareBlue,
                    shapeSquareRed,
                    shapeCircleBlue,
                    shapeCircleRed
                })
            {
            }

            public RuleSwitchSequenceGenerator(int colorProblems, int shapeProblems) : this(colorProblems, colorProblems, colorProblems, colorProblems, shapeProblems, shapeProblems, shapeProblems, shapeProblems)
            {

            }

            public RuleSwitchSequenceGenerator(int colorProblems, int shapeProblems, bool isOneOnly) : this(colorProblems, colorProblems, colorProblems, colorProblems, shapeProblems, shapeProblems, shapeProblems, shapeProblems)
            {
                generateOnlyShapeOrOnlyColor = isOneOnly;
            }
    

            public List<EFMatCongruencyDatasetItem> GenerateStimList()
            {
                // Maps the base generator's element indices to trialTypes entries. A null result
                // from GenerateFullList becomes an empty list.
                return GenerateFullList()?.Select(i => trialTypes[i])?.ToList() ?? new List<EFMatCongruencyDatasetItem>();
            }


            /// <summary>
            /// Longest run allowed: a candidate is rejected when the last four elements all share
            /// its problem type, its shape or its color.
            /// </summary>
            private int maxSuccessiveExactType = 4;
            protected override bool TestElement(int elementType)
            {
                var elementTrialType = trialTypes[elementType];

                var count = CurrentSequence.Count;
                // Fewer than four elements cannot form a full run, so any candidate passes.
                if (count < maxSuccessiveExactType)
                {
                    return true;
                }

                var matchingLastColorCount = 0;
                var matchingLastBorderCount = 0;
                var matchingLastTextCount = 0;
                // Scans the last four elements, newest first. The counters only count matches, so
                // reaching four means all four matched. Example: last shapes Square, Circle,
                // Square, Square with a Square candidate give a shape count of 3. That candidate
                // passes unless its problem type or color reaches four.
                for (int i = 1; i <= maxSuccessiveExactType; i++)
                {
                    // The three counters track problem type, shape and color, in that order.
                    if (trialTypes[CurrentSequence[count - i]].problemType == elementTrialType.problemType && !generateOnlyShapeOrOnlyColor)
                    {
                        matchingLastColorCount++;
                        if (matchingLastColorCount == maxSuccessiveExactType)
                        {
                            return false;
                        }
                    }


                    if (trialTypes[CurrentSequence[count - i]].stimShape == elementTrialType.stimShape)
                    {
                        matchingLastBorderCount++;
                        if (matchingLastBorderCount == maxSuccessiveExactType)
                        {
                            return false;
                        }
                    }

                    if (trialTypes[CurrentSequence[count - i]].stimColor == elementTrialType.stimColor)
                    {
                        matchingLastTextCount++;
                        if (matchingLastTextCount == maxSuccessiveExactType)
                        {
                            return false;
                        }
                    }
             
                }

                return true;
            }
        }
    }
}
