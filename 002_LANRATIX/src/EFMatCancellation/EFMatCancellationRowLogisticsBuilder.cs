using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.DataStructures.Generic;
using UnityEngine;

namespace EFMatCancellation
{
	public class EFMatCancellationRowLogisticsBuilder
	{
        /// <summary>
        /// Lazily yields every ordering of targets (true) and nonTargets (false) with no three
        /// targets in a row; e.g. (3, 5) gives 56 orderings, 50 after filtering.
        /// </summary>
        public IEnumerable<bool[]> RowLogisticsBuilder(int targets, int nonTargets)
        {
            //1st Pass - Recursive Trial Builder
            var sequence = GetAllPermutations(targets, nonTargets);

            //2nd Pass - Filter Invalid Sequences from Trial Builder
            return FilterTriplets(sequence);
        }

        private IEnumerable<bool[]> FilterTriplets(IEnumerable<bool[]> completeSequence)
        {
            foreach (var item in completeSequence)
            {
                bool sequenceIsValid = true;

                // Stopping at Length - 2 keeps i + 2 in range; rows shorter than three always
                // pass.
                for(var i=0; i<item.Length-2; i++)
                {
                    if (item[i] && item[i+1] && item[i+2])
                    {
                        sequenceIsValid = false;
                        break;
                    }
                }

                //If the sequence is valid, return the value.
                if (sequenceIsValid)
                {
                    yield return item;
                }
            }
        }

        //Internal first pass to initialize recursive builder
        private IEnumerable<bool[]> GetAllPermutations(int targets, int nonTargets)
        {
            //Creating Target Array
            List<bool> trialList = new List<bool>(targets + nonTargets);

            foreach (var completeSequence in RecursiveGetAllPermutations(trialList,targets,nonTargets)) { yield return completeSequence;}
        }

        /// <summary>
        /// Trying true before false yields orderings with earlier targets first; each distinct
        /// ordering appears exactly once.
        /// </summary>
        private IEnumerable<bool[]> RecursiveGetAllPermutations(List<bool> trialList, int targets, int nonTargets)
        {
            //If there is nothing left to place, return current sequence. 
            if (targets == 0 && nonTargets == 0) yield return trialList.ToArray();

            //If targets can be placed...
            if (targets > 0)
            {
                //place them!!!
                trialList.Add(true);

                //Create a new trial in which a target has been placed
                foreach (var targetBool in RecursiveGetAllPermutations(trialList, targets - 1, nonTargets))
                {
                    yield return targetBool;
                }

                // Undoing the add restores the list before the non-target branch reuses it.
                trialList.RemoveAt(trialList.Count - 1);
            }

            if (nonTargets > 0)
            {
                trialList.Add(false);

                //Create a new trial in which a nonTarget has been placed
                foreach (var nonTargetBool in RecursiveGetAllPermutations(trialList, targets, nonTargets - 1))
                {
                    yield return nonTargetBool;
                }

                trialList.RemoveAt(trialList.Count - 1);
            }
        }
    }
}
