/*
 * Builds and holds the ordered rows for one block of the task and hands them out one at a time.
 * Each Create method replaces Trials with rows from EFMatCancellationTrialBuilder and returns this
 * for chaining. NextTrial returns a row and rebuilds Evaluator from it, so Evaluator matches the
 * last row requested through NextTrial.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.DataStructures.Generic;
using UnityEngine;
using EFMat;

namespace EFMatCancellation
{
	public class EFMatCancellationDataset
    {
        public EFMatCancellationTrialEvaluator Evaluator { get; private set; }

        public int Count
        {
            get
            {
                // Zero before any Create method has run.
                if (Trials == null) return 0;
                return Trials.Count;
            }
        }
        public List<EFMatCancellationDatasetRow> Trials { get; protected set; }

        public virtual EFMatCancellationDataset CreateFirstPracticeTrials(int numTrials, EFMatCancellationTaskConfig.StimType stimType)
        {
            EFMatCancellationTrialBuilder trialBuilder = new EFMatCancellationTrialBuilder();

            // Builds one opening row whose length is numTrials, with a single target at a random
            // position, then numTrials - 1 standard rows; e.g. 4 gives a 4-item row plus 3
            // eight-item rows. numTrials must be at least 1, because an empty array cannot be
            // indexed.
            bool[] firstTrialLogisticArray = new bool[numTrials];
            System.Random rGen = new System.Random();
            firstTrialLogisticArray[rGen.Next(0, numTrials)] = true;

            Trials = new List<EFMatCancellationDatasetRow>();

            Trials.Add(EFMatCancellationTrialBuilder.BuildTrial(firstTrialLogisticArray, stimType));
            Trials.AddRange(trialBuilder.BuildTrials(numTrials - 1, stimType));

            return this;
        }

        public EFMatCancellationTrialEvaluator CreateEvaluator(int[] stimSequence, int[] targetSequence)
        {
            return new EFMatCancellationTrialEvaluator(stimSequence, targetSequence);
        }

        public EFMatCancellationDatasetRow NextTrial(int trialIndex)
        {
            EFMatCancellationDatasetRow row = Trials[trialIndex];
            Evaluator = CreateEvaluator(
                        row.GetStimSequence().ToArray(),
                        row.GetTargetSequence().ToArray());
            return Trials[trialIndex];
        }

        public EFMatCancellationDataset CreateTrials(int numTrials, EFMatCancellationTaskConfig.StimType stimType)
        {
            EFMatCancellationTrialBuilder trialBuilder = new EFMatCancellationTrialBuilder();
            Trials = trialBuilder.BuildTrials(numTrials,stimType);
            return this;
        }

        public EFMatCancellationDataset CreateMultipleTrialSets(int numSets, int numTrialsInEachSet, EFMatCancellationTaskConfig.StimType stimType)
        {
            EFMatCancellationTrialBuilder trialBuilder = new EFMatCancellationTrialBuilder();

            Trials = new List<EFMatCancellationDatasetRow>();

            // Each set calls BuildTrials separately, so each set picks its own target-count
            // combination; e.g. 10 sets of 3 give 30 rows.
            for (int i=0;i<numSets;i++)
            {
                Trials.AddRange(trialBuilder.BuildTrials(numTrialsInEachSet,stimType));
            }

            return this;
        }

    }

    public class EFMatCancellationDatasetItem
    {
        public enum PetType
        {
            Dog,
            Monkey,
            MAX
        }

        public PetType petType;
        public int imageIndex;
        public bool isTarget;
        public EFMatCancellationDataSetItemConfig.State state;
    }
}
