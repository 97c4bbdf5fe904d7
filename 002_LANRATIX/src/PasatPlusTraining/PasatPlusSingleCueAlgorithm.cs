/*
 * Data types for a single-cue PASAT training algorithm. The value type carries the two cue
 * numbers, the last selection, whether it was correct, and the sequence position, all set through
 * the constructor. The config holds the sequence length. The result holds the selected number and
 * a timeout flag.
 */
using TaskPattern;
using EFMGeneralTask.Algorithm;
using EFMGeneralTask;

namespace PasatPlusTraining {
        public class PasatSingleCueAlgorithmValue : IGeneralAlgorithmValue {
            public PasatSingleCueAlgorithmValue(int num1,
                int num2,
                int lastSelectedValue,
                bool isCorrect,
                int sequenceIndex = 0
            ) {
                CueNumber1 = num1;
                CueNumber2 = num2;

                LastSelectedValue = lastSelectedValue;
                LastSelectedWasCorrect = isCorrect;

                SequenceIndex = sequenceIndex;
            }

            public int CueNumber1 { get; private set; }
            public int CueNumber2 { get; private set; }

            public int LastSelectedValue { get; private set; }
            public bool LastSelectedWasCorrect { get; private set; }

            public int SequenceIndex { get; private set; }

            /// <summary>
            /// The only member of the value that can be changed after construction.
            /// </summary>
            public bool hasResetForExplanation = false;
        }

        public class PasatSingleCueAlgorithmConfig : IGeneralAlgorithmConfig {
            public PasatSingleCueAlgorithmConfig(int sequenceLength) {
                SequenceLength = sequenceLength;
            }

            public int SequenceLength { get; private set; }
        }

        public class PasatSingleCueAlgorithmResult : IGeneralAlgorithmResult {
            /// <summary>
            /// The defaults are -1 for the selected number and no timeout.
            /// </summary>
            public int selectedNumber = -1;
            public bool timedOut = false;
        }
}
