namespace TaskPattern
{
    /// <summary>
    /// Carries no data and serves only as a marker type for accumulator results.
    /// </summary>
    public class GeneralTaskAccumulatorOutput : ITaskAccumulatorOutput
    {
    }
}
