/*
 * Holds two selectable ways of choosing Corsi block sequence lengths, and each reports validity
 * through ICorsiBlocksAlgorithm. The standard choice only stores four integers whose labels and
 * bounds come from its display attributes. The custom choice keeps one comma-separated string, and
 * IsValidInput and GetCustomLengthTrialList both reparse it through TryTurnStringIntoList on every
 * call, so nothing is cached.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyChoiceTitle("Standard Algorithm", "StandardAlgorithm")]
    [IntFieldDisplay("SequenceLengthThreshold", "Sequence Length Threshold", defaultValue: 5, minValue: 2)]
    [IntFieldDisplay("MaxTrialsPerSequenceLength", "Max Trials Per Sequence Length", defaultValue: 2)]
    [IntFieldDisplay("MinSequenceLength", "Min Sequence Length", defaultValue: 2, minValue: 2, maxValue: 10)]
    [IntFieldDisplay("MaxSequenceLength", "Max Sequence Length", defaultValue: 10, minValue: 2, maxValue: 10)]
    public class CorsiBlocksStandardAlgorithm : CommonPropertyGroup, ICorsiBlocksAlgorithm
    {
        [DisplayInputField("SequenceLengthThreshold")] public int SequenceLengthThreshold { get; set; }
        [DisplayInputField("MaxTrialsPerSequenceLength")] public int MaxTrialsPerSequenceLength { get; set; }
        [DisplayInputField("MinSequenceLength")] public int MinSequenceLength { get; set; }
        [DisplayInputField("MaxSequenceLength")] public int MaxSequenceLength { get; set; }

        /// <summary>
        /// Returns true for any combination of the four values.
        /// </summary>
        public bool IsValidInput()
        {
            return true;
        }
    }

    [PropertyChoiceTitle("Custom Trial Lengths Algorithm", "CustomTrialLengthsAlgorithm")]
    [StringFieldDisplay("CustomLengthTrials", "Custom Length Trials", defaultValue: "2, 3, 4, 5, 6, 7, 8, 9, 10")]
    public class CorsiBlocksCustomTrialLength : CommonPropertyGroup, ICorsiBlocksAlgorithm
    {
        [DisplayInputField("CustomLengthTrials")] public string CustomLengthTrials { get; set; }

        /// <summary>
        /// Parses CustomLengthTrials into integers from 2 to 10, keeping order and duplicates. For
        /// example, "2, 3,,3" gives [2, 3, 3], while "1, 5" fails because 1 is below 2. On failure
        /// result is set to null.
        /// </summary>
        public bool TryTurnStringIntoList(out List<int> result)
        {
            result = new List<int>();

            if (string.IsNullOrWhiteSpace(CustomLengthTrials))
            {
                result = null;
                return false;
            }

            // Empty pieces are dropped, so a string of only commas, such as ",,", passes the
            // whitespace check and yields an empty list with true.
            var numbers = CustomLengthTrials.Split(',')
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .ToList();

            foreach (var number in numbers)
            {
                // The digits-only check rejects signed values such as "+5" or "-5", which
                // int.TryParse would accept. An overlong digit string still fails in TryParse on
                // overflow.
                if (number.Any(c => c < '0' || c > '9'))
                {
                    result = null;
                    return false;
                }

                if (!int.TryParse(number, out int parsedNumber) || parsedNumber < 2 || parsedNumber > 10)
                {
                    result = null;
                    return false;
                }

                result.Add(parsedNumber);
            }

            return true;
        }

        public bool IsValidInput()
        {
            return TryTurnStringIntoList(out _);
        }

        public List<int> GetCustomLengthTrialList()
        {
            // An invalid string and a valid all-comma string both yield an empty list, so callers
            // need IsValidInput to tell them apart.
            if (!TryTurnStringIntoList(out var result))
            {
                return new List<int>();
            }

            return result;
        }
    }
}
