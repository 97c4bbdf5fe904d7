/*
 * Steps a counter from zero up to a configured length. The caller checks IsDone, reads the current
 * index with GetValue, and then reports the step finished with SetResult. GetValue never moves the
 * counter, so only SetResult advances it.
 */
using UnityEngine;

namespace EFMGeneralTask.Algorithm
{
    public class SimpleSequenceAlgorithmConfig : IGeneralAlgorithmConfig
    {
        public SimpleSequenceAlgorithmConfig(int sequenceLength)
        {
            SequenceLength = sequenceLength;
        }
        public int SequenceLength { get; private set; }
    }


    public class SimpleSequenceAlgorithmValue : IGeneralAlgorithmValue
    {
        public SimpleSequenceAlgorithmValue(int sequenceIndex)
        {
            SequenceIndex = sequenceIndex;
        }
        public int SequenceIndex { get; private set; }
    }


    /// <summary>
    /// simple set sequence algorithm intialize with a length, get value returns each index one by one
    /// </summary>
    public class SimpleSequenceAlgorithm : IGeneralAlgorithm
    {
        protected SimpleSequenceAlgorithmConfig _config;
        protected int _sequenceIndex = 0;

        public IGeneralAlgorithm Initialize(IGeneralAlgorithmConfig config)
        {
            // The as cast leaves _config null when another config type is passed, and IsDone then
            // reports true at once.
            _config = config as SimpleSequenceAlgorithmConfig;
            return this;
        }

        public bool IsDone()
        {
            // With SequenceLength 3 the indices 0, 1 and 2 are handed out, and after the third
            // SetResult the index is 3 and this returns true. A length of zero or less is done
            // before any step.
            if (_config == null || _sequenceIndex >= _config.SequenceLength)
            {
                return true;
            }
            return false;
            
        }

        /// <summary>
        /// The result argument is ignored, and each call adds exactly one.
        /// </summary>
        public void SetResult(IGeneralAlgorithmResult result = null)
        {
            _sequenceIndex += 1;
        }

        public IGeneralAlgorithmValue GetValue()
        {
            return new SimpleSequenceAlgorithmValue(_sequenceIndex);
        }

        public IGeneralAlgorithmValue GetPropertiesAsValue()
        {
            return null;
        }
    }
}
