/*
 * Generates a sequence of Target, HCL and LCL trial definitions through the DynamicTrials search.
 * Init turns the game definition's trial count and percentages into per-type quotas before base
 * initialisation. The base proposes the three node kinds and TestNode accepts or rejects each one.
 * AddNode and PopNode keep the per-type counters equal to what is on the node stack, which
 * TestNode relies on. The finished list is reversed before base post-processing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games.TNT.Discrimination
{
    public class TrialsGeneration : DynamicTrials<TNTNode, TrialDef, GameDef>
    {
        private int _totalTargetsExpected;
        private int _totalNonTargetsExpected;
        private int _totalHCLExpected;
        private int _totalLCLExpected;
        private int _targetsCounter;
        private int _nonTargetCounter;
        private int _HCLCounter;
        private int _LCLCounter;

        private bool _tapOnly;
        
        public TrialsGeneration(bool useHeavyPseudoRandomRules, bool tapOnly) : base(useHeavyPseudoRandomRules)
        {
            _tapOnly = tapOnly;
        }

        protected override List<TNTNode> GenerateNodeCombination(GameDef gamedef)
        {
            return new List<TNTNode>
            {
                new TNTNode(TestType.Target),
                new TNTNode(TestType.HCL),
                new TNTNode(TestType.LCL)
            };
        }

        protected override void Init(GameDef gameDef, INumberGenerator numberGenerator)
        {
            if (_tapOnly)
                _totalTrials = Mathf.Max(0, gameDef.tapTrialCount);
            else
                _totalTrials = Mathf.Max(0, gameDef.tntTrialCount);
            // Targets round up, and HCL rounds to nearest with halves going to even; LCL takes the
            // rest. Example: 10 trials at 0.25 and 0.25 give 3 targets, 2 HCL and 5 LCL. If the
            // percentages exceed the total, the LCL quota is negative and no LCL node passes
            // TestNode.
            _totalTargetsExpected = Mathf.CeilToInt(_totalTrials * gameDef.percentageOfTargetCues);
            _totalHCLExpected = Mathf.RoundToInt(_totalTrials * gameDef.percentageOfHclCues);
            _totalLCLExpected = _totalTrials - _totalTargetsExpected - _totalHCLExpected;
            _totalNonTargetsExpected = _totalHCLExpected + _totalLCLExpected;

            // For 10 trials this is 6000. This limit and the quotas are set before base.Init runs.
            MaxNodeTestedToGiveUp = 5000 + 100 * _totalTrials;
            
            base.Init(gameDef, numberGenerator);
        }

        protected override List<TrialDef> PostNodeGeneration(List<TrialDef> trials)
        {
            trials.Reverse();
            return base.PostNodeGeneration(trials);
        }

        protected override bool TestNode(TNTNode node)
        {
            // Snapshot of the stack, used only by the repetition rule at the end.
            var nodesStackInArray = NodesStack.Select(i => i).ToArray();

            // Quota checks: reject a node whose type would exceed its expected count once added.
            if (node.TestType.Equals(TestType.Target) &&
                _targetsCounter + 1 > _totalTargetsExpected)
            {
                return false;
            }

            if (node.TestType.Equals(TestType.HCL) &&
                _HCLCounter + 1 > _totalHCLExpected)
            {
                return false;
            }
            if (node.TestType.Equals(TestType.LCL) &&
                _LCLCounter + 1 > _totalLCLExpected)
            {
                return false;
            }

            var targetItem = node.TestType.Equals(TestType.Target) ? 1 : 0; // if it is positive, we need need space for this Target
            var noTargetItem = node.TestType.Equals(TestType.Target) ? 0 : 1; // if it is negative, we need need space for this no-target
            // Slots left for each side if this node is taken. Example: quotas of 3 targets and 7
            // non-targets, counters at 1 and 2, and a proposed Target give 1 pending target and 5
            // pending non-targets.
            var pendingTartgetSlot = _totalTargetsExpected - _targetsCounter - targetItem;
            var pendingNoTartgetSlot = _totalNonTargetsExpected - _nonTargetCounter - noTargetItem;
                     
            // Checked in both orders with 2, so the remaining targets and non-targets must satisfy
            // AreEnoughSeparators either way round.
            if (!AreEnoughSeparators(pendingNoTartgetSlot, pendingTartgetSlot ,2))
                return false;

            if (!AreEnoughSeparators(pendingTartgetSlot, pendingNoTartgetSlot ,2))
                return false;

            if (!UseHeavyPseudoRandomRules)
                return true;

            // Heavy rule: reject a node whose type matches both of the first two elements
            // NodesStack enumerates. This needs at least two nodes on the stack.
            if (nodesStackInArray.Length > 1 && node.TestType.Equals(nodesStackInArray[0].TestType) &&
                nodesStackInArray[0].TestType.Equals(nodesStackInArray[1].TestType))
            {
                return false;
            }

            return true;
        }

        protected override void AddNode(TNTNode node)
        {
            // HCL and LCL both count as non-targets. Any type other than Target or HCL is counted
            // as LCL, and PopNode mirrors this exactly.
            if (node.TestType.Equals(TestType.Target))
            {
                _targetsCounter++;
            }
            else if (node.TestType.Equals(TestType.HCL))
            {
                _HCLCounter++;
                _nonTargetCounter++;
            }
            else
            {
                _LCLCounter++;
                _nonTargetCounter++;
            }

            base.AddNode(node);
        }

        protected override TNTNode PopNode()
        {
            var node = base.PopNode();
            if (node.TestType.Equals(TestType.Target))
            {
                _targetsCounter--;
            }
            else if (node.TestType.Equals(TestType.HCL))
            {
                _HCLCounter--;
                _nonTargetCounter--;
            }
            else
            {
                _LCLCounter--;
                _nonTargetCounter--;
            }

            return node;
        }
    }
}
