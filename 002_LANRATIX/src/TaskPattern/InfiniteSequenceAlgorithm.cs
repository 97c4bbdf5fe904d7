/*
 * Trial-counting algorithm: each SetResult advances the index whatever the result was, and
 * GetValue wraps the current index in a new value object.
 */
namespace TaskPattern
{
    public class InfiniteSequenceAlgorithmValue : ITaskAlgorithmValue
    {
        public InfiniteSequenceAlgorithmValue(int sequenceIndex)
        {
            SequenceIndex = sequenceIndex;
        }

        public int SequenceIndex { get; private set; }
    }

    // Counts trials without end: the task ends the run itself (NextTrial returns null),
    // unless a SimpleSequenceAlgorithmConfig caps the length.
    public class InfiniteSequenceAlgorithm : ITaskAlgorithm
    {
        protected SimpleSequenceAlgorithmConfig _lengthConfig;
        protected int _sequenceIndex = 0;

        public ITaskAlgorithm Configure(ITaskAlgorithmConfig config)
        {
            // A config that is not a SimpleSequenceAlgorithmConfig becomes null here, which IsDone
            // treats as having no length limit.
            _lengthConfig = config as SimpleSequenceAlgorithmConfig;
            // Reconfiguring restarts counting at index 0.
            _sequenceIndex = 0;
            return this;
        }

        public bool IsDone()
        {
            // For example, with SequenceLength 3, IsDone turns true after three SetResult calls,
            // when the index is 3. With SequenceLength 0 it is done from the start.
            return _lengthConfig != null && _sequenceIndex >= _lengthConfig.SequenceLength;
        }

        public void SetResult(ITaskAlgorithmResult result)
        {
            _sequenceIndex++;
        }

        public ITaskAlgorithmValue GetValue()
        {
            return new InfiniteSequenceAlgorithmValue(_sequenceIndex);
        }

        public ITaskAlgorithmValue GetPropertiesAsValue()
        {
            // This algorithm has no properties, so callers get null.
            return null;
        }
    }
}
