/*
 * Builds sequences of target and non-target trials in two ways. GenerateTrials lays trials out in
 * blocks of up to ten and gives each block a share of targets. Targets are placed partly at random
 * and partly forced into free slots once the block runs short, never forming three in a row around
 * the placement. For the non-sustained mode it places the complement and inverts every flag at the
 * end. The remaining overrides plug into DynamicTrials: Init sets the quotas,
 * GenerateNodeCombination offers both kinds of node, TestNode rejects nodes that break the rules,
 * and AddNode/PopNode keep the counters in step.
 */
using System.Collections.Generic;
using System.Linq;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games.SAAT.Match
{
    public class TrialsGeneration : DynamicTrials<SaatNode, TrialDef, GameDef>
    {
        private bool _isImpulsive;
        private int _targetsExpected;
        private int _targetCounter;
        private int _noTargetsExpected;
        private int _noTargetsCounter;

        public TrialsGeneration(bool useHeavyPseudoRandomRules) : base(useHeavyPseudoRandomRules)
        {
        }

        public List<TrialDef> GenerateTrials(GameDef gameDef, bool isSustained, INumberGenerator numberGenerator, bool useHeavyPseudoRandomRules = true)
        {
            return GenerateSustainedTrials(gameDef, isSustained, numberGenerator);
        }

        private List<TrialDef> GenerateSustainedTrials(GameDef gameDef, bool isSustained, INumberGenerator numberGenerator)
        {
            List<TrialDef> trialDefs = new();

            // Example: 100 trials at targetFrequency 0.2 give 20. In the non-sustained case 80 are
            // placed here, and the inversion at the end turns the other 20 into the targets.
            int targetsExpected = Mathf.RoundToInt(gameDef.trialCount * gameDef.targetFrequency);

            if (!isSustained)
            {
                targetsExpected = gameDef.trialCount - targetsExpected;
            }

            int targetCounter = 0;

            // blocks is used as the block size of ten trials, and maxBlockTargetAmmount is the
            // number of blocks (at least 1). Example: 100 trials and 20 targets give 10 blocks and
            // Ceil(20 / 10) = 2 targets per block.
            int blocks = 10;
            int maxBlockTargetAmmount = Mathf.Max(1, gameDef.trialCount / blocks);
            int numberOfTargetsPerBlock = Mathf.CeilToInt((float)targetsExpected / (maxBlockTargetAmmount));

            int howManyTrialsPerBlock = 0;

            int targetCounterPerBlock = 0;
            int blockMaxSize = gameDef.trialCount;
            // Size of the current block: ten while ten or more trials remain, otherwise the
            // remainder, so 25 trials give blocks of 10, 10 and 5.
            int targetOnThisBlock = (float)blockMaxSize / blocks >= 1 ? blocks : blockMaxSize % blocks;
            List<int> occupiedSpaces = new();

            // Attempt budget for forced placements, reset for each block; running out throws.
            int cicles = 1000;

            // Target quota of the current block: the full share while enough targets remain,
            // otherwise what is left. Example: 25 trials with 5 targets give a share of Ceil(5 /
            // 2) = 3, so the quotas are 3, 2, then 0.
            float targetsExpectedOnThisBlock = (float)(targetsExpected - targetCounter) / numberOfTargetsPerBlock >= 1
                ? numberOfTargetsPerBlock
                : (float)(targetsExpected - targetCounter) % numberOfTargetsPerBlock;

            //Generate Defs
            while (blockMaxSize > 0)
            {
                // Every step appends a non-target and may then turn it into a target.
                TrialDef trialDef = new TrialDef { isTarget = false };
                trialDefs.Add(trialDef);
                howManyTrialsPerBlock++;
                blockMaxSize--;

                if (targetCounterPerBlock < targetsExpectedOnThisBlock) // still needs targets on this block
                {
                    int number = numberGenerator.Range(0, 100);
                    // index is the position of the trial just appended.
                    int index = (gameDef.trialCount - (blockMaxSize + 1));

                    // Random placement happens when the draw exceeds 75 and the target would not
                    // form three in a row.
                    if (number > 75 && !HasMoreThan3Consecutive(trialDefs, index))
                    {
                        trialDef.isTarget = true;

                        // Writing the modified copy back keeps the change whether TrialDef is a
                        // struct or a class.
                        TrialDef trial = trialDefs[index];
                        trial.isTarget = true;
                        trialDefs[index] = trial;

                        occupiedSpaces.Add(index);
                        targetCounterPerBlock++;
                        targetCounter++;
                    }
                }

                float missingTargetsOnBlock = targetsExpectedOnThisBlock - targetCounterPerBlock;

                // When the slots left in the block only just cover the targets still missing, one
                // target is forced into a random earlier free slot of this block so the quota
                // stays reachable.
                if (targetOnThisBlock - howManyTrialsPerBlock == missingTargetsOnBlock && missingTargetsOnBlock > 0) // this segment needs at least one target thus we need place it on a place that is empty
                {
                        // myBlock is the index of the current block; it becomes an offset so the
                        // drawn slot lands inside this block.
                        int myBlock = Mathf.FloorToInt((gameDef.trialCount - blockMaxSize)) / blocks;
                    int idx = default;
                    // Retries until the slot is free and keeps the no-three-in-a-row rule,
                    // spending one attempt per try.
                    do
                    {
                        idx = Mathf.Max(0, numberGenerator.Range(0, howManyTrialsPerBlock));
                        int blockCorrector = myBlock * blocks;
                        idx += myBlock > 0 ? blockCorrector : 0;
                        cicles--;
                        if(cicles < 0)
                        {
                            throw new System.Exception("Inifinite cicles");
                        }
                    }
                    while (occupiedSpaces.Contains(idx) || HasMoreThan3Consecutive(trialDefs, idx));

                    occupiedSpaces.Add(idx);
                    var trial = trialDefs[idx];
                    trial.isTarget = true;
                    trialDefs[idx] = trial;
                    targetCounter++;
                    targetCounterPerBlock++;
                }

                //Reset block;
                if (targetOnThisBlock == howManyTrialsPerBlock)
                {
                    // Once a block is full, its size, counters, quota and attempt budget are
                    // recomputed from what remains.
                    targetOnThisBlock = (float)blockMaxSize / blocks >= 1 ? blocks : blockMaxSize % blocks;
                    howManyTrialsPerBlock = 0;
                    targetCounterPerBlock = 0;
                    targetsExpectedOnThisBlock = (float)(targetsExpected - targetCounter) / numberOfTargetsPerBlock >= 1
                        ? numberOfTargetsPerBlock
                        : (float)(targetsExpected - targetCounter) % numberOfTargetsPerBlock;
                    cicles = 1000;
                }
            }

            // In the non-sustained mode the placed complement is flipped, so the targets are the
            // trials left untouched above.
            if (!isSustained)
            {
                for (int i = 0; i < trialDefs.Count; i++)
                {
                    var trialDef = trialDefs[i];
                    trialDef.isTarget = !trialDef.isTarget;
                    trialDefs[i] = trialDef;
                }
            }

            return trialDefs;
        }

        /// <summary>
        /// Treats indexToCheck as a target and scans two positions on each side, returning true
        /// once three consecutive targets appear; out-of-range positions are skipped. Example:
        /// targets at 3 and 4 with a check at 5 give the run 3, 4, 5 and return true.
        /// </summary>
        private bool HasMoreThan3Consecutive(List<TrialDef> trialDefs, int indexToCheck)
        {
            int added = 0;
            bool previousWasTarget = false;

            for (int idx = indexToCheck - 2; idx <= indexToCheck + 2; idx++)
            {
                if (idx >= 0 && trialDefs.Count > idx)
                {
                    var defWasTarget = idx == indexToCheck || trialDefs[idx].isTarget;
                    //In game indexToCheck should be false, were going to be adding true generated trials
                    added = defWasTarget && previousWasTarget ? added + 1 : 0;

                    if (added == 2)
                    {
                        return true;
                    }

                    previousWasTarget = defWasTarget;

                }
            }

            return false;
        }

        protected override void Init(GameDef gameDef, INumberGenerator numberGenerator)
        {
            _totalTrials = gameDef.trialCount;
            // At least one target is expected even when the frequency rounds to zero; the rest are
            // non-targets.
            _targetsExpected = Mathf.Max(1, Mathf.RoundToInt(_totalTrials * gameDef.targetFrequency));
            _noTargetsExpected = _totalTrials - _targetsExpected;
            _targetCounter = 0;

            int perBlocks = 5;

            List<SaatNode> availableNodes = new()
            {
                new SaatNode(true), new SaatNode(false)
            };

            for (int i = 0; i < perBlocks; i++)
            {
                availableNodes.Add(new SaatNode(_isImpulsive));
            }

            // The quotas are set before base.Init runs.
            base.Init(gameDef, numberGenerator);
        }

        /// <summary>
        /// Every step offers the same two candidates, one target and one non-target.
        /// </summary>
        protected override List<SaatNode> GenerateNodeCombination(GameDef gamedef)
        {
            return new List<SaatNode>()
            {
                new (true), new(false)
            };
        }

        protected override bool TestNode(SaatNode node)
        {
            List<SaatNode> previousNodes = NodesStack.ToList();
            int targetCountIncrease = node._isTarget ? 1 : 0;
            int noTargetCountIncrease = 1 - targetCountIncrease;

            // These are the quotas left if this node were taken; a negative value means the node
            // would overshoot, so it is rejected.
            float noTargetsAvailable = _noTargetsExpected - _noTargetsCounter - noTargetCountIncrease;
            float targetsAvailable = _targetsExpected - _targetCounter - targetCountIncrease;

            if (targetsAvailable < 0 || noTargetsAvailable < 0)
            {
                return false;
            }

            // When _isImpulsive is false, spacing is checked through AreEnoughSeparators with the
            // remaining counts and 3.
            if (!_isImpulsive && !AreEnoughSeparators(noTargetsAvailable, targetsAvailable, 3))
            {
                return false;
            }
            
            // Without the heavy rules, only the quota and spacing checks apply.
            if(!UseHeavyPseudoRandomRules)
            {
                return true;
            }

            // In impulsive mode, a non-target is refused when the first three entries of
            // NodesStack are also non-targets.
            bool tooManyEquals = previousNodes.Count > 2 && _isImpulsive &&
                !node._isTarget && node._isTarget == previousNodes[0]._isTarget &&
                previousNodes[0]._isTarget == previousNodes[1]._isTarget &&
                previousNodes[1]._isTarget == previousNodes[2]._isTarget;

            if (tooManyEquals)
            {
                return false;
            }

            // A target may not exceed the target quota. A non-target may not push the stack's
            // non-target count (stack size minus targets, plus one) past the non-target quota.
            if (node._isTarget)
            {
                if (_targetCounter + 1 > _targetsExpected)
                {
                    return false;
                }
            }
            else if (previousNodes.Count - _targetCounter + 1 > _totalTrials - _targetsExpected)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// AddNode and PopNode update the counters on every push and pop, so TestNode sees correct
        /// remaining quotas while the base class adds and removes nodes.
        /// </summary>
        protected override void AddNode(SaatNode node)
        {
            if(node._isTarget)
            {
                _targetCounter++;
            }
            else
            {
                _noTargetsCounter++;
            }

            base.AddNode(node);
        }

        protected override SaatNode PopNode()
        {
            var node = base.PopNode();

            if (node._isTarget)
            {
                _targetCounter--;
            }
            else
            {
                _noTargetsCounter--;
            }

            return node;
        }
    }

    /// <summary>
    /// A node holding only the target flag; TransformNodeToTrialDef turns it into a TrialDef with
    /// the same flag.
    /// </summary>
    public class SaatNode : BaseNode<SaatNode, TrialDef>
    {
        public bool _isTarget;

        public override string ToString()
        {
            return string.Format(_isTarget ? "Is target" : "Is NOT target");
        }

        public override TrialDef TransformNodeToTrialDef()
        {
            return new TrialDef { isTarget = _isTarget };
        }

        public SaatNode()
        {

        }

        public SaatNode(bool isTarget)
        {
            _isTarget = isTarget;
        }
    }
}
