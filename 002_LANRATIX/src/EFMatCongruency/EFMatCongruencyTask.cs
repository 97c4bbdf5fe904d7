/*
 * Runs congruency trials on top of GeneralTask. Before each trial it notifies the task view and
 * waits the inter-trial interval, then returns control through PretrialDone. When the sequence
 * algorithm advances, it points the item configurator at the new index and gives the stimulus and
 * response views freshly built configs that carry the shared timing config. Evaluation marks every
 * trial correct, and the feedback copies that flag along with the selected index.
 */
using UnityEngine;
using TaskPattern;
using RALNOFEN.Scripting;
using Ext;
using RALNOFEN.Logging;
using Logging;
using System.Linq;
using Zenject;
using RALNOFEN.IO;
using CielaSpike;
using RALNOFEN.Audio;
using EFMat;
using RALNOFEN.Utility;

namespace EFMatCongruency
{
///<summary>
/// Construct from trial data and accept trial input.
/// Set the config for the stimulus, response
/// Craft and send the result for the task.
///</summary>
public class EFMatCongruencyTask : GeneralTask
{
    protected EFMatCongruencyItemConfigurator _itemConfigurator
    {
        get { return ItemConfigurator as EFMatCongruencyItemConfigurator; }
    }
    protected EFMatCongruencyTaskConfig _taskConfig
    {
        get { return Config as EFMatCongruencyTaskConfig; }
    }

    override protected void DoPretrial(ITaskTrial trial)
    {
        // Notifies the view only if it implements ITrialLifecycleDelegate; a missing presenter,
        // view or interface makes this a no-op.
        ITrialLifecycleDelegate lifecycleDelegate = TaskViewPresenter?.TaskView as ITrialLifecycleDelegate ;
        lifecycleDelegate?.TrialWillRun(trial);

        EFMatCongruencyTimingConfig timingConfig = _taskConfig?.TimingConfig as EFMatCongruencyTimingConfig;

        // Falls back to 0.5 seconds when the timing config is absent or is not an
        // EFMatCongruencyTimingConfig.
        float preTrialTime = timingConfig != null ? timingConfig.itiTime : 0.5f;

        // PretrialDone runs later from a timer, so this method returns before the pretrial phase
        // ends.
        CoroutineUtility.RunFunctionAfterTime(preTrialTime, () =>
        {
            PretrialDone(trial);
        });
    }

    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
    {
        var result = new GeneralTaskTrialResult();
        // trialOutput is never compared, so every result is correct.
        result.isCorrect = true;

        return result;
    }
    protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
    {   
        Debug.Log("[EFMatCongruencyTask] CreateTrialFeedbackProperties\n");
        GeneralTaskResponseOutput responseOutput = ResponseOutput(trialOutput);
        GeneralTaskTrialResult r = trialResult as GeneralTaskTrialResult;
        // _taskConfig, responseOutput and r are dereferenced directly and must be non-null;
        // timedOut stays false.
        return new EFMatCongruencyFeedbackProperties{
            timingConfig = _taskConfig.TimingConfig as EFMatCongruencyTimingConfig,
            duration = 0,
            selectedIndex = responseOutput.SelectedInt,
            isCorrect =  r.isCorrect,
            isPractice = false,
        };
    }

    protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
    {
        Debug.Log("[EFMatCongruencyTask] NextTrial\n");
        SimpleSequenceAlgorithmValue sequenceValue = algorithmValue as SimpleSequenceAlgorithmValue;
        // Requires the SimpleSequenceAlgorithmValue chosen by the builder; any other type leaves
        // sequenceValue null and throws on the next line.
        _itemConfigurator.trialIndex = sequenceValue.SequenceIndex;
        _itemConfigurator.UpdateConfiguration();
        // The same trial object is reused; only its views' configs are replaced, each built anew
        // per trial.
        currentTrial.Stimulus.Presenter.TaskView.SetConfig(NextStimulusViewConfig());
        currentTrial.Response.Responder.TaskView.SetConfig(NextResponseViewConfig());
        return currentTrial;
    }
    protected virtual EFMatCongruencyStimulusViewConfig NextStimulusViewConfig()
    {
        return new EFMatCongruencyStimulusViewConfig()
        {
            timingConfig = _taskConfig.TimingConfig as EFMatCongruencyTimingConfig,
            cueTime = _taskConfig.cueTime,
        };
    }
    protected virtual EFMatCongruencyResponseViewConfig NextResponseViewConfig()
    {
        return new EFMatCongruencyResponseViewConfig
        {
            timingConfig = _taskConfig.TimingConfig as EFMatCongruencyTimingConfig,
        };
    }

    //////////////////////////////////////////
    // LOGGING
    //////////////////////////////////////////
    protected override void SetupLoggers()
    {
    }

    protected override void LogTrialOutput(ITaskTrialOutput trialOutput) { }

    protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) { }

    protected override void FinalizeLoggers() { }
}
}
