/*
 * Parses lists of sequence strings into integer arrays and keeps one DepletableBag per list,
 * indexed by the list's position. Pop draws from the bag at the given index, and a null list
 * leaves a null entry, which Reset skips.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.DataStructures.Generic;

namespace EFMatCorsi
{
    public class EFMatCorsiSequences
    {
        private readonly List<DepletableBag<int[]>> allSequences;

        public EFMatCorsiSequences(List<List<string>> sequences)
        {
            allSequences = sequences.Select(sequenceList =>
            {
                if (sequenceList == null) return null;
                return new DepletableBag<int[]>(
                    sequenceList.Select(StringSequenceToIntArray),
                    true);
            }).ToList();
        }

        public void Reset() {
            foreach (var bag in allSequences) bag?.Reset();
        }

        public int[] Pop(int sequenceLength) {
            return allSequences[sequenceLength].PopNext();
        }

        private static int[] StringSequenceToIntArray(string sequence) {
            // The characters '1' to '9' map to 0 to 8, and 'A' onward maps to 9 onward, so for
            // example "1A" becomes [0, 9].
            return sequence.Select(c => c >= '1' && c <= '9' ? c - 49 : (c - 65) + 9).ToArray();
        }
    }
}
