/*
 * Fixed-trials difficulty algorithm whose Trials string field defaults to the values two through
 * ten.
 */
using RALNOFEN.Parameters;
using Algorithm.AdaptiveDifficultyAlgorithm;

namespace Stimuli
{
    [StringFieldDisplay("Trials", "Trials", "2, 3, 4, 5, 6, 7, 8, 9, 10")]
    class CorsiFixedAlgorithm : FixedTrialsDifficultyAlgorithm
    {
    }
}
