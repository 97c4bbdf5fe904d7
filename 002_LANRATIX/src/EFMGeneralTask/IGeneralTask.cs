/*
 * Declares the contracts of the task framework, with no implementation. Configuration, elements,
 * outputs, records, keys and values are marker interfaces that carry no members here. Setters and
 * Configure return their own interface, which allows chained calls, and work that finishes later
 * is reported through Action callbacks passed to Present, Begin or Run. A controller holds the
 * algorithm and the trial and takes the loggers, accumulator and stimulus affordance selector
 * through its setters. A builder produces a controller from a builder config.
 */
using System;
using System.Collections.Generic;
using EFMGeneralTask.Algorithm;
using EFMGeneralTask.Response;
using GenericTask.Selector;

// The contracts of the general task framework: a task controller runs trials chosen by an algorithm; each trial
// presents a stimulus (presenter + affordance) and collects a response (responder + affordance).
namespace EFMGeneralTask
{
    public interface IGeneralAffordanceConfig { }

    public interface IGeneralAffordanceElements { }

    /// <summary>
    /// An affordance can be configured through either Configure or SetConfig. Its event handler and
    /// its present callback both receive an IGeneralAffordance.
    /// </summary>
    public interface IGeneralAffordance
    {
        IGeneralAffordance Configure(IGeneralAffordanceConfig config);
        void Present(Action<IGeneralAffordance> presentDone = null);
        IGeneralAffordance SetElements(IGeneralAffordanceElements affordanceElements);
        IGeneralAffordance SetConfig(IGeneralAffordanceConfig config);
        IGeneralAffordance SetEventHandler(Action<IGeneralAffordance> eventHandler);
    }

    public interface IGeneralPresenterConfig { }

    public interface IAffordanceSelectorDelegate
    {
        IGeneralAffordance SelectAffordance(IGeneralPresenter presenter);
    }

    public interface IGeneralPresenter
    {
        IGeneralAffordance Affordance { get; set; }
        IGeneralPresenter Configure(IGeneralPresenterConfig config);
        void Present(Action<IGeneralPresenter> presentDone = null);
        IGeneralPresenter SetAffordance(IGeneralAffordance affordance);
    }

    /// <summary>
    /// A stimulus holds a presenter, which holds an affordance. The response side mirrors this,
    /// with a responder that holds an affordance.
    /// </summary>
    public interface IGeneralStimulus
    {
        IGeneralPresenter Presenter { get; set; }
        void Present(Action<IGeneralStimulus> presentDone = null);
        IGeneralStimulus SetPresenter(IGeneralPresenter presenter);
    }

    public interface IGeneralResponderConfig { }

    public interface IGeneralResponseConfig { }

    public interface IGeneralResponder
    {
        IGeneralAffordance Affordance { get; set; }
        void Begin(Action<IResponderOutput> responderDone = null);
        IGeneralResponder SetAffordance(IGeneralAffordance responderAffordance);
    }

    /// <summary>
    /// Begin takes a required callback, unlike the optional ones on presenters and responders, and
    /// delivers an IResponseOutput.
    /// </summary>
    public interface IGeneralResponse
    {
        IGeneralResponder Responder { get; set; }
        void Begin(Action<IResponseOutput> responseReady);
        IGeneralResponse SetResponder(IGeneralResponder responder);
    }

    public interface ITrialConfig { }

    public interface IGeneralTrialOutput { }

    /// <summary>
    /// A trial holds one stimulus and one response. SetStimulusAffordance takes the affordance for
    /// the stimulus side directly.
    /// </summary>
    public interface IGeneralTrial
    {
        IGeneralStimulus Stimulus { get; set; }
        IGeneralResponse Response { get; set; }
        void Run(Action<IGeneralTrialOutput> trialDone);
        IGeneralTrial SetStimulusAffordance(IGeneralAffordance stimulusAffordance);
        IGeneralTrial SetStimulus(IGeneralStimulus stimulus);
        IGeneralTrial SetResponse(IGeneralResponse response);
    }

    public interface IGeneralTrialLoggerRecord { }

    /// <summary>
    /// Records are added one at a time and read back as a list. Finalize takes no record, unlike
    /// the summary logger's.
    /// </summary>
    public interface IGeneralTrialLogger
    {
        void AddRecord(IGeneralTrialLoggerRecord record);
        List<IGeneralTrialLoggerRecord> TrialRecords();
        void Finalize();
    }

    public interface IGeneralTaskAccumulatorOutput { }

    /// <summary>
    /// Collects trial outputs one by one and hands back a single combined output.
    /// </summary>
    public interface IGeneralTaskAccumulator
    {
        void AddTrialOutput(IGeneralTrialOutput trialOutput);
        IGeneralTaskAccumulatorOutput Output();
    }

    public interface IGeneralSummaryLoggerRecord { }

    public interface IGeneralSummaryLogger
    {
        void Finalize(IGeneralSummaryLoggerRecord summaryLoggerRecord);
    }

    public interface IGeneralTaskConfig { }

    /// <summary>
    /// The taskDone callback given to Begin receives an IGeneralTaskController. End is a separate
    /// call with no callback.
    /// </summary>
    public interface IGeneralTaskController
    {
        IGeneralTaskConfig Config { get; set; }
        IGeneralAlgorithm Algorithm { get; set; }
        IGeneralTrial Trial { get; set; }
        IGeneralTaskController Configure(IGeneralTaskConfig config);
        void Begin(Action<IGeneralTaskController> taskDone);
        void End();
        IGeneralTaskController SetAlgorithm(IGeneralAlgorithm algorithm);
        IGeneralTaskController SetTrial(IGeneralTrial trial);
        IGeneralTaskController SetTrialLogger(IGeneralTrialLogger trialLogger);
        IGeneralTaskController SetSummaryLogger(IGeneralSummaryLogger summaryLogger);
        IGeneralTaskController SetTaskAccumulator(IGeneralTaskAccumulator taskAccumulator);
        IGeneralTaskController SetStimulusAffordanceSelector(IGeneralSelector stimulusAffordanceSelector);
    }

    public interface IGeneralTaskBuilderConfig { }

    public interface IGeneralTaskBuilder
    {
        IGeneralTaskController BuildTaskWithConfig(IGeneralTaskBuilderConfig builderConfig);
    }
}

namespace EFMGeneralTask.Algorithm
{
    public interface IGeneralAlgorithmConfig { }

    public interface IGeneralAlgorithmValue { }

    public interface IGeneralAlgorithmResult { }

    /// <summary>
    /// Initialize returns the algorithm, which allows chaining. SetResult's argument defaults to
    /// null, so it can be called without a result. GetPropertiesAsValue returns the same value type
    /// as GetValue.
    /// </summary>
    public interface IGeneralAlgorithm
    {
        IGeneralAlgorithm Initialize(IGeneralAlgorithmConfig config);
        bool IsDone();
        void SetResult(IGeneralAlgorithmResult result = null);
        IGeneralAlgorithmValue GetValue();
        IGeneralAlgorithmValue GetPropertiesAsValue();
    }
}

namespace EFMGeneralTask.Response
{
    public interface IResponderOutput { }

    public interface IResponseOutput { }
}

namespace EFMGeneralTask.Trial
{
    public interface ITrialFeedbackProperties { }

    // A trial (or a part of it) that shows feedback on the trial's output before the next trial.
    public interface ITrialFeedback
    {
        void PresentTrialFeedback(ITrialFeedbackProperties properties, Action<ITrialFeedback> done);
    }
}

namespace GenericTask.Selector
{
    public interface IGeneralSelectorKey { }

    public interface IGeneralSelector { }
}
