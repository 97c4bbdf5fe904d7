/*
 * Serves as the base for sequence sets. It supplies a shared table of standard sequences indexed
 * by length and leaves the concrete Sequences list and Initialize to subclasses. It derives from
 * CommonPropertyGroup and implements ISequencesType.
 */
using RALNOFEN.Parameters;
using System.Collections.Generic;

namespace RALNOFEN.SequenceType
{
    public abstract class SequencesTypeBase : CommonPropertyGroup, ISequencesType
    {
        /// <summary>
        /// The row index equals the string length: rows 2 through 10 each hold 12 strings of that
        /// many characters, so StandardSequences[5][0] is "749C1". Row 0 or 1 returns null, and an
        /// index of 11 or more throws.
        /// </summary>
        public List<List<string>> StandardSequences { get; } = new List<List<string>>()
        { 
            null, // Cutoff for number of items
            null, // Cutoff for number of items
            new List<string>() { "A2", "43", "5C", "26", "91", "7B", "3A", "B8", "64", "C9", "17", "85" },
            new List<string>() { "843", "A24", "B17", "691", "9C6", "4A8", "58B", "1BC", "765", "352", "279", "C3A" },
            new List<string>() { "46A3", "924C", "276B", "682A", "5384", "B479", "AC91", "C152", "1B37", "79C8", "8A15", "35B6" },
            new List<string>() { "749C1", "6A798", "C2A85", "37819", "A1327", "85C4B", "B6473", "5C64A", "495BC", "18B52", "2B1A6", "95264" },
            new List<string>() { "849152", "912A46", "C9752B", "2A6783", "A2397C", "37B8A4", "5C43B7", "485B3A", "15C468", "B3A6C1", "761C95", "6B8519" },
            new List<string>() { "53792A1", "2A836C4", "649C85B", "41B6523", "962718C", "8C14A67", "C54B392", "B238715", "7BC5946", "1967B3A", "A852C79", "37A14B8" },
            new List<string>() { "C4A853B2", "7164B928", "86452B39", "1976A483", "5C81324A", "9A3B5216", "67C25B81", "429681AB", "2B1348A5", "A85B496C", "35C761B4", "B32A9C56" },
            new List<string>() { "36A84C591", "538A2467C", "9B5271A38", "B479C8315", "789B52C46", "4582B3A97", "273C16B84", "82B17A943", "14673B859", "A93C674B2", "CA138492B", "6C45983BA" },
            new List<string>() { "B785C43921", "4691783ACB", "7C5682A439", "53281B796A", "CA14968532", "38A259CB16", "9B3C6178A5", "15CB2763A8", "24A3B59187", "815973A6BC", "624A1C8B93", "A9672B5C14" },
        };

        public abstract List<List<string>> Sequences { get; }

        public abstract void Initialize();
    }
}
