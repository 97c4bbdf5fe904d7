/*
 * Standard level-progression difficulty algorithm with no code of its own. The attributes only
 * declare its editable fields with labels and defaults, such as a starting level of 2, a maximum
 * of 10 and short circuiting off. All behaviour is inherited.
 */
using RALNOFEN.Parameters;
using Algorithm.AdaptiveDifficultyAlgorithm;

namespace Stimuli
{
    [IntFieldDisplay("StartingDifficulty", "Starting Level", 2, 2, 10, ""),
     IntFieldDisplay("MaximumDifficulty", "Maximum Level", 10, 2, 10, ""),
     IntFieldDisplay("TrialsPerLevel", "Trials Per Level", 2, 1, int.MaxValue, ""),
     IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct to Advance", 1, 1, int.MaxValue, ""),
     IntFieldDisplay("AlwaysAdvancedToDifficulty", "Always Advance To Level", 5, 2, int.MaxValue, ""),
     BoolDisplay("ShortCircuiting", "Short Circuiting", false)
    ]
    public class CorsiStandardAlgorithm : StandardDifficultyProgressionAlgorithm
    {
    }
}
