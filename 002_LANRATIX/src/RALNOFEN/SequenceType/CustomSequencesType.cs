using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace RALNOFEN.SequenceType
{
    // Sequences typed by the experimenter, one per line, each a string of block ids (1-9, A-C) without repeats.
    // Lengths the custom list does not cover use the standard sequences of that length.
    [PropertyChoiceTitle("Custom Sequences", "CustomSequences")]
    public class CustomSequencesType : SequencesTypeBase
    {
        private const string BlockIds = "123456789ABC";

        private List<List<string>> sequences;

        [DisplayInputField("CustomSequencesString")]
        public string CustomSequencesString { get; set; }

        public override List<List<string>> Sequences => sequences;

        public override void Initialize()
        {
            if (!TryTurnStringIntoSequences(CustomSequencesString, out List<string> customSequences))
            {
                throw new ArgumentException($"Invalid custom sequences: \"{CustomSequencesString}\". " +
                    $"Each sequence must be made of the block ids {BlockIds} without repeats.");
            }

            int listCount = System.Math.Max(StandardSequences.Count, customSequences.Max(s => s.Length) + 1);
            sequences = new List<List<string>>();

            for (int length = 0; length < listCount; length++)
            {
                List<string> ofLength = customSequences.Where(s => s.Length == length).ToList();

                if (ofLength.Count == 0 && length < StandardSequences.Count)
                {
                    ofLength = StandardSequences[length];
                }

                sequences.Add(ofLength == null || ofLength.Count == 0 ? null : ofLength);
            }
        }

        // Splits text into sequences (on line breaks, commas, semicolons or spaces) and checks each one.
        public static bool TryTurnStringIntoSequences(string text, out List<string> result)
        {
            char[] delimiters = new[] { ',', ';', '|', ' ', '\t', '\r', '\n' };

            result = (text ?? "")
                .ToUpperInvariant()
                .Split(delimiters, StringSplitOptions.RemoveEmptyEntries)
                .ToList();

            bool valid = result.Count > 0 && result.All(sequence =>
                sequence.All(c => BlockIds.IndexOf(c) >= 0) && sequence.Distinct().Count() == sequence.Length);

            if (!valid)
            {
                result = null;
            }

            return valid;
        }
    }
}
