/*
 * Fixed-length sequence algorithm with its config and value types. Configured with a length, it
 * hands out the current index as a value and advances one step for each result.
 */
namespace TaskPattern
{
    public class SimpleSequenceAlgorithmConfig : ITaskAlgorithmConfig
    {
        public SimpleSequenceAlgorithmConfig(int sequenceLength)
        {
            SequenceLength = sequenceLength;
        }

        public int SequenceLength { get; private set; }
    }

    public class SimpleSequenceAlgorithmValue : ITaskAlgorithmValue
    {
        public SimpleSequenceAlgorithmValue(int sequenceIndex)
        {
            SequenceIndex = sequenceIndex;
        }

        public int SequenceIndex { get; private set; }
    }

    // A fixed-length sequence: each value is the next index, done once the length is reached
    public class SimpleSequenceAlgorithm : ITaskAlgorithm
    {
        protected SimpleSequenceAlgorithmConfig _config;
        protected int _sequenceIndex = 0;

        public ITaskAlgorithm Configure(ITaskAlgorithmConfig config)
        {
            // A null or other config becomes null, and IsDone then reports done immediately.
            // InfiniteSequenceAlgorithm treats the same case as having no limit.
            _config = config as SimpleSequenceAlgorithmConfig;
            // Reconfiguring restarts the sequence at index 0.
            _sequenceIndex = 0;
            return this;
        }

        public bool IsDone()
        {
            // For example, length 2 yields values 0 and 1; after the second SetResult the index is
            // 2 and the sequence is done.
            return _config == null || _sequenceIndex >= _config.SequenceLength;
        }

        public void SetResult(ITaskAlgorithmResult result)
        {
            // The result itself is ignored; every result, correct or not, advances the index by
            // one.
            _sequenceIndex++;
        }

        public ITaskAlgorithmValue GetValue()
        {
            return new SimpleSequenceAlgorithmValue(_sequenceIndex);
        }

        public ITaskAlgorithmValue GetPropertiesAsValue()
        {
            return null;
        }
    }
}
