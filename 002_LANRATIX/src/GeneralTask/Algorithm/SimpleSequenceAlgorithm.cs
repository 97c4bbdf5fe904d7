/*
 * Counter-style algorithm. The config fixes a sequence length, GetValue wraps the current index,
 * and SetResult advances the index by one whatever the result. IsDone reports when the index
 * reaches the length.
 */
namespace GeneralTask.Algorithm
{
	public class SimpleSequenceAlgorithmConfig : IGeneralAlgorithmConfig
	{
		public SimpleSequenceAlgorithmConfig(int sequenceLength)
		{
			this.SequenceLength = sequenceLength;
		}

		public int SequenceLength { get; private set; }
	}
	
	public class SimpleSequenceAlgorithmValue : IGeneralAlgorithmValue
	{
		public SimpleSequenceAlgorithmValue(int sequenceIndex)
		{
			this.SequenceIndex = sequenceIndex;
		}

		public int SequenceIndex { get; private set; }
	}
	
	public class SimpleSequenceAlgorithm : IGeneralAlgorithm
	{
		protected SimpleSequenceAlgorithmConfig _config;
		protected int _sequenceIndex = 0;
		
		public IGeneralAlgorithm Initialize(IGeneralAlgorithmConfig config)
		{
			this._config = config as SimpleSequenceAlgorithmConfig;
			return this;
		}

		public bool IsDone()
		{
			// A missing config counts as done, including one of another type that the as-cast in
			// Initialize turned into null. With a length of 3 the values are 0, 1 and 2, and after
			// the third SetResult IsDone returns true.
			if (this._config == null)
			{
				return true;
			}

			return (this._sequenceIndex >= this._config.SequenceLength);
		}

		public void SetResult(IGeneralAlgorithmResult result = null)
		{
			this._sequenceIndex++;
		}

		public IGeneralAlgorithmValue GetValue()
		{
			return new SimpleSequenceAlgorithmValue(this._sequenceIndex);
		}

		public IGeneralAlgorithmValue GetPropertiesAsValue()
		{
			return null;
		}
	}
}
