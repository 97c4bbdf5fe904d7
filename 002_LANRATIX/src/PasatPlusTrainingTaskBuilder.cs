/*
 * Builds a PasatPlusTrainingTask from a PasatPlusTrainingTaskBuilderConfig. Only tutorialFeedback
 * goes into the task config, and the single-cue algorithm is sized to a fixed trial count. The
 * trial's response and stimulus affordances are bound to the config's response and stimulus
 * elements, and general trial and summary loggers and a task accumulator are attached at the end
 * of the chain.
 */
using RALNOFEN.Scripting;
using RALNOFEN.Scripting.Info;
using zalsatiaAssignments;
using UnityEngine;
using EFMGeneralTask;
using PasatPlusTraining;
using EFMGeneralTask.Logger;
using EFMGeneralTask.Presenter;
using EFMGeneralTask.Response;
using EFMGeneralTask.Task;
using Util.Timing; 

public class PasatPlusTrainingTaskBuilder : IGeneralTaskBuilder
{
    /// <summary>
    /// builderConfig must be a PasatPlusTrainingTaskBuilderConfig, or the as-cast yields null and
    /// reading tutorialFeedback throws.
    /// </summary>
    public IGeneralTaskController BuildTaskWithConfig(IGeneralTaskBuilderConfig builderConfig)
    {
        // Fixed at 10 regardless of the config; it is the only value given to
        // PasatSingleCueAlgorithmConfig.
        int trialsInTask = 10;

        // unpack the config, assign a few values if needed
        PasatPlusTrainingTaskBuilderConfig myBuilderConfig = builderConfig as PasatPlusTrainingTaskBuilderConfig;

        //Configure Task, Algorithm, Trial, Response, and Stimulus
        var taskConfig = new PasatPlusTrainingConfig
        {
            tutorialFeedback = myBuilderConfig.tutorialFeedback
        };

        var algorithm = new PasatSingleCueAlgorithm();
        var algorithmConfig = new PasatSingleCueAlgorithmConfig(trialsInTask);
        var response = new PasatPlusResponse();
        var responseAffordance = new PasatPlusResponseAffordance();
        var stimulus = new GeneralStimulus();
        var stimulusAffordance = new PasatPlusStimulusAffordance();

        return new PasatPlusTrainingTask()
            .Configure(taskConfig)
            .SetAlgorithm(algorithm.Initialize(algorithmConfig))
            .SetTrial(new PasatPlusTrial()
                .SetResponse(response            
                    .SetResponder(new GeneralResponder()
                        .SetAffordance(responseAffordance.SetElements(myBuilderConfig.responseElements))))                    
                .SetStimulus(stimulus            
                    .SetPresenter(new GeneralPresenter()
                        .SetAffordance(stimulusAffordance.SetElements(myBuilderConfig.stimulusElements))))) 
            .SetTrialLogger(new GeneralTrialLogger())
            .SetSummaryLogger(new GeneralSummaryLogger())
            .SetTaskAccumulator(new GeneralTaskAccumulator()) as PasatPlusTrainingTask;
    }
}
