using RALNOFEN.Parameters.Algorithms;

namespace Stimuli
{
    // The task part of an assessment: which engine runs it and the algorithm that drives its trials
    public interface ITaskConfiguration
    {
        TaskType GetTaskType();
        IAlgorithm GetAlgorithm();
    }

    // A task whose trials collect a response each (a step value) and that outputs the step value they amount to
    public interface IResponseCollectionTask
    {
        IResponseCollectionAlgorithm GetAlgorithm();
        void SetOutputStepValue(double stepValue);
    }

    // The parameters of a dial task: the participant turns a dial through StepRange steps, each step is presented,
    // and each submitted step is a response. Durations are in seconds.
    public interface IDialTaskParameters : IResponseCollectionTask
    {
        string TitleText { get; }
        string IncreaseText { get; }
        string DecreaseText { get; }
        bool MaskBounds { get; }
        double InterTrialDuration { get; }
        double InterStimulusDuration { get; }
        double RotationsPerStep { get; }
        int StepRange { get; }
        int InitialStepValue { get; }

        RALNOFEN.Parameters.StepStatus SetStepValue(int stepNumber);
    }
}

namespace Stimuli
{
    // The parameters of a custom selection task: each trial the participant picks one of four labelled buttons;
    // durations are in seconds
    public interface ICustomSelectionTask
    {
        double InterTrialDuration { get; }
        double InterStimulusDelay { get; }
        string InstructionsText { get; }
        string Button1Text { get; }
        string Button2Text { get; }
        string Button3Text { get; }
        string Button4Text { get; }

        void SubmitAverageResponse(double responseValue);
        IResponseCollectionAlgorithm GetAlgorithm();
    }
}

namespace Stimuli
{
    // The configurations of the audio engines' tasks (absent engines), as far as the visualization reads them: each
    // task's trials have a correct or an incorrect outcome
    public interface IIntervalTaskParameters
    {
        IBinaryOutcomeAlgorithm GetAlgorithm();
    }

    public interface ICRMGridTask
    {
        IBinaryOutcomeAlgorithm GetAlgorithm();
    }

    public interface ICRMPipesTask
    {
        IBinaryOutcomeAlgorithm GetAlgorithm();
    }

    public interface ISpaceRacePipesTask
    {
        IBinaryOutcomeAlgorithm GetAlgorithm();
    }

    public interface IREABXTask
    {
        IBinaryOutcomeAlgorithm GetAlgorithm();
    }

    public interface ISentenceTaskParameters
    {
        IBinaryOutcomeAlgorithm GetAlgorithm();
    }

    public interface IDigitSequenceTask
    {
        IBinaryOutcomeAlgorithm GetAlgorithm();
    }

    public interface IYesNoTask
    {
        IBinaryOutcomeAlgorithm GetAlgorithm();
    }
}
