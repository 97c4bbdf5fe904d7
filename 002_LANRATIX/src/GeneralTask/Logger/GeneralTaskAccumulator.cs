/*
 * Accumulator that discards each trial output and returns null from Output, plus an empty output
 * type.
 */
namespace GeneralTask.Logger
{
	using Trial;

	public class GeneralTaskAccumulator : IGeneralTaskAccumulator
	{
		public void AddTrialOutput(IGeneralTrialOutput trialOutput)
		{
		}

		public IGeneralTaskAccumulatorOutput Output()
		{
			return null;
		}
	}
	
	public class GeneralTaskAccumulatorOutput : IGeneralTaskAccumulatorOutput {}
}
