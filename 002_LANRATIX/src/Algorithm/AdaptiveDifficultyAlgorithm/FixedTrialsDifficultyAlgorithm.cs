/*
 * Parses Trials into a list of difficulties on Initialize, then steps through it one entry per
 * non-neutral result, keeping the highest difficulty answered correctly as the threshold.
 * Initialize must run before Difficulty or SubmitTrialResult, since the list is unset until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    /// <summary>
    /// Runs one trial per entry of `Trials` (e.g. "2, 3, 4"), each at the difficulty that entry names.
    /// </summary>
    [PropertyChoiceTitle("Fixed Trials")]
    public class FixedTrialsDifficultyAlgorithm : AdaptiveDifficultyAlgorithmBase
    {
        private List<int> trials;
        private int trialIndex;
        private int threshold;
        private bool isDone;

        [DisplayInputField("Trials")]
        public string Trials { get; set; }

        /// <summary>
        /// Clamped so that once done it keeps returning the last entry: with [2, 3, 4] and
        /// trialIndex 3 it reads index 2, giving 4.
        /// </summary>
        public override int Difficulty => trials[Math.Min(trialIndex, trials.Count - 1)];
        public override double Threshold => threshold;
        public override bool IsDone => isDone;

        public override void Initialize()
        {
            trials = ParseTrials(Trials);
            trialIndex = 0;
            // Starts one below the lowest entry, so with "2, 3, 4" and no correct trial Threshold
            // stays 1.
            threshold = trials.Min() - 1;
            isDone = false;
        }

        public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
        {
            if (isDone)
            {
                return false;
            }

            if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Neutral)
            {
                // Discard neutral results: the same trial is run again
                return true;
            }

            if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct)
            {
                // Read before trialIndex moves on, so Difficulty is the trial just answered; a
                // correct answer at 3 and then one at 2 leaves 3.
                threshold = Math.Max(threshold, Difficulty);
            }

            trialIndex++;

            // The last result itself returns false, not just later calls.
            if (trialIndex >= trials.Count)
            {
                isDone = true;
                return false;
            }

            return true;
        }

        private static List<int> ParseTrials(string text)
        {
            char[] delimiters = new[] { ',', ';', '|', ':', ' ', '\t', '\r', '\n' };
            List<int> parsed = new List<int>();

            foreach (string part in (text ?? "").Split(delimiters, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!int.TryParse(part, out int difficulty))
                {
                    throw new ArgumentException($"Trials must be a list of whole numbers, got \"{part}\"");
                }

                parsed.Add(difficulty);
            }

            // Null, blank or all-delimiter text ends here, so trials.Min in Initialize never sees
            // an empty list.
            if (parsed.Count == 0)
            {
                throw new ArgumentException("Trials cannot be empty.");
            }

            return parsed;
        }
    }
}
