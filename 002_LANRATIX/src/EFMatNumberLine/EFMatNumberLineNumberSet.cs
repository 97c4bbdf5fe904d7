/*
 * Defines fixed stimulus sets for the number line, each giving its value range and the labels to
 * place as strings. The fraction sets use a 0 to 1 line and the whole-number sets a 1 to 1000
 * line. The full sets hold 22 items each and the practice sets hold 3.
 */
using System.Collections.Generic;

namespace EFMatNumberLine
{
    /// <summary>
    /// Lists fractions in ascending order from 1/15, about 0.067, to 13/14, about 0.929, all inside
    /// the 0 to 1 range.
    /// </summary>
    public class EFMatNumberLineNumberSetFractions : IEFMatNumberLineNumberSet
    {
        public int MinNumberlineValue => 0;
        public int MaxNumberlineValue => 1;

        public List<string> StimulusSet { get; } = new List<string>() {"1/15","1/12","1/10","1/8","1/6","1/5","2/9",
            "1/4","3/10","1/3","3/8","5/12","4/9","3/5","5/8","2/3","3/4","4/5","5/6","7/8","10/11","13/14" };

    }

    /// <summary>
    /// Holds the same 22 strings, in the same order, as EFMatNumberLineNumberSetFractions.
    /// </summary>
    public class EFMatNumberLineNumberSetFractions1 : IEFMatNumberLineNumberSet
    {
        public int MinNumberlineValue => 0;
        public int MaxNumberlineValue => 1;

        public List<string> StimulusSet { get; } = new List<string>() {"1/15","1/12","1/10","1/8","1/6","1/5",
            "2/9","1/4","3/10","1/3","3/8","5/12","4/9","3/5","5/8","2/3","3/4","4/5","5/6","7/8","10/11",
            "13/14" };
    }

    /// <summary>
    /// Unlike the first set these are not sorted: 1/16 is about 0.0625 and the following 1/18 is
    /// about 0.056. Several are unreduced, such as 2/20, which equals 1/10.
    /// </summary>
    public class EFMatNumberLineNumberSetFractions2 : IEFMatNumberLineNumberSet
    {
        public int MinNumberlineValue => 0;
        public int MaxNumberlineValue => 1;

        public List<string> StimulusSet { get; } = new List<string>() {"1/16","1/18","2/20","1/9", "2/12","3/15",
            "3/13","2/8","3/11","2/6","6/16","3/7","8/18","9/15","10/16","4/6","5/7","8/10","10/12","14/16",
            "11/12","14/15" };
    }

    /// <summary>
    /// Also unsorted: 6/7, about 0.857, comes before 5/6, about 0.833.
    /// </summary>
    public class EFMatNumberLineNumberSetFractions3 : IEFMatNumberLineNumberSet
    {
        public int MinNumberlineValue => 0;
        public int MaxNumberlineValue => 1;

        public List<string> StimulusSet { get; } = new List<string>() { "1/17", "1/14", "1/11", "2/16", "1/7",
            "2/10",  "3/14", "3/12", "2/7",  "3/9",  "2/5",  "6/14", "7/16", "6/10", "7/11", "6/9",  "6/8",
            "12/15", "6/7",  "5/6",  "8/9",  "12/13" };
    }

    public class EFMatNumberLineNumberSetPracticeFractions : IEFMatNumberLineNumberSet
    {
        public int MinNumberlineValue => 0;
        public int MaxNumberlineValue => 1;

        public List<string> StimulusSet { get; } = new List<string>() { "1/2", "2/6", "6/8" };
    }

    /// <summary>
    /// Same three strings as EFMatNumberLineNumberSetPracticeFractions.
    /// </summary>
    public class EFMatNumberLineNumberSetPracticeFractions1 : IEFMatNumberLineNumberSet
    {
        public int MinNumberlineValue => 0;
        public int MaxNumberlineValue => 1;

        public List<string> StimulusSet { get; } = new List<string>() { "1/2", "2/6", "6/8" };
    }

    public class EFMatNumberLineNumberSetPracticeFractions2 : IEFMatNumberLineNumberSet
    {
        public int MinNumberlineValue => 0;
        public int MaxNumberlineValue => 1;

        public List<string> StimulusSet { get; } = new List<string>() { "4/8", "1/4", "7/9" };
    }

    public class EFMatNumberLineNumberSetPracticeFractions3 : IEFMatNumberLineNumberSet
    {
        public int MinNumberlineValue => 0;
        public int MaxNumberlineValue => 1;

        public List<string> StimulusSet { get; } = new List<string>() { "2/4", "1/3", "4/5" };
    }

    /// <summary>
    /// Three whole numbers, each within the 1 to 1000 range.
    /// </summary>
    public class EFMatNumberLineNumberSetPracticeWholeNumbers : IEFMatNumberLineNumberSet
    {
        public int MinNumberlineValue => 1;
        public int MaxNumberlineValue => 1000;

        public List<string> StimulusSet { get; } = new List<string>() { "150","850","500"};
    }

    /// <summary>
    /// Ascending from 3 to 962, so every item lies inside the 1 to 1000 range.
    /// </summary>
    public class EFMatNumberLineNumberSetWholeNumbers : IEFMatNumberLineNumberSet
    {
        public int MinNumberlineValue => 1;
        public int MaxNumberlineValue => 1000;

        public List<string> StimulusSet { get; } = new List<string>() { "3", "7", "19", "52", "103", "158", "240",
            "297", "346", "391", "438", "475", "502", "586", "613", "690", "721", "760", "835", "874", "907", "962"};
    }
}
