namespace RALNOFEN.Parameters.Algorithms
{
    // An algorithm that runs the trials of a task and decides when it is done
    [PropertyGroupTitle("Algorithm", "")]
    public interface IAlgorithm : IPropertyGroup
    {
        bool IsDone();
    }

    // Each trial has a correct or an incorrect outcome
    public interface IBinaryOutcomeAlgorithm : IAlgorithm
    {
        // guessRate: the chance of a correct outcome by guessing (0.5 for two choices, 0 for yes/no)
        void Initialize(double guessRate);
        void SubmitTrialResult(bool correct);
    }

    // Each trial collects a response: the step value the participant settled on
    public interface IResponseCollectionAlgorithm : IAlgorithm
    {
        void Initialize();
        void SubmitTrialResult(int stepValue);

        // The step value that the collected responses amount to
        double GetOutputStepValue();
    }
}
