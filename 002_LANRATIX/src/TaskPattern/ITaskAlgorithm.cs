namespace TaskPattern
{
    /// <summary>
    /// Algorithm does one main thing -> Generates trials. This trial will be fed to the task and when the task is done with that trial
    /// the algorithm will accept the task results to generate the next trial and so on until the algorithm itself decides when to stop 
    /// the run and say it is done.
    /// </summary>
    public interface ITaskAlgorithm
    {
        /// <summary>
        /// Returns an algorithm, so configuration can be chained onto construction.
        /// </summary>
        ITaskAlgorithm Configure(ITaskAlgorithmConfig config);

        bool IsDone();

        /// <summary>
        /// The loop is: run the trial from GetValue, pass its result here, and repeat until IsDone
        /// returns true.
        /// </summary>
        void SetResult(ITaskAlgorithmResult result);

        ITaskAlgorithmValue GetValue();

        ITaskAlgorithmValue GetPropertiesAsValue();
    }
}
