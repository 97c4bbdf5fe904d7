/*
 * Scores an entered Corsi sequence against the target in two passes over copies of both lists, so
 * the caller's lists are left unchanged. The first pass counts positions that hold equal values in
 * both lists as perfect and removes them. The second pass matches each remaining input value
 * against any remaining target value, counts it as imperfect, and removes the matched pair so that
 * no value is used twice.
 */
using System.Collections.Generic;

namespace EFMatCorsi
{
    public static class EFMatCorsiCorrectnessChecker
    {
        public static (bool isCorrect, int perfectAnswers, int imperfectAnswers) CheckCorrectness(List<int> targetSequence, List<int> inputSequence)
        {
            bool correctBool = false;
            int numberPerfect = 0;
            int numberImperfect = 0;
            
            List<int> sequence1copy = new List<int>();
            foreach (var item in targetSequence)
            {
                sequence1copy.Add(item);
            }
            List<int> sequence2copy = new List<int>();
            foreach(var item in inputSequence)
            {
                sequence2copy.Add(item);
            }

            int minIndex = 0;
            if (sequence2copy.Count < sequence1copy.Count)
            {
                minIndex = sequence2copy.Count;
            }
            else
            {
                minIndex = sequence1copy.Count;
            }

            // Walking backward keeps RemoveAt from shifting the indices that are still to be
            // checked.
            for (int i = minIndex - 1; i >= 0; i--)
            {
                if (sequence2copy[i] == sequence1copy[i])
                {
                    sequence2copy.RemoveAt(i);
                    sequence1copy.RemoveAt(i);
                    numberPerfect += 1;
                }
            }

            int i1 = sequence2copy.Count - 1;
            while (i1 >= 0)
            {
                int j = sequence1copy.Count - 1;
                while (j >= 0)
                {
                    if (sequence2copy[i1] == sequence1copy[j])
                    {
                        sequence2copy.RemoveAt(i1);
                        sequence1copy.RemoveAt(j);
                        numberImperfect += 1;
                        break;
                    }
                    else
                    {
                        j -= 1;
                    }
                }
                i1 -= 1;
            }
            // The answer is correct only when every target position matched and the input has no
            // extra items. Example: target [0,1,2] with input [0,2,1] gives 1 perfect and 2
            // imperfect, so it is not correct.
            if (numberPerfect == targetSequence.Count && inputSequence.Count == targetSequence.Count)
            {
                correctBool = true;
            }
            return (correctBool, numberPerfect, numberImperfect);
        }
    }
}
