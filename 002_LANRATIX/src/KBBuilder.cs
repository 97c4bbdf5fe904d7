/*
 * Assembles a KBTask from a KBBuilderConfig. The task gets the config's data source, image source
 * and feedback view elements. It also gets a difficulty algorithm initialized from the data
 * source's stage trial, set, pass and fail threshold values, and a trial whose response uses
 * KBChoices and whose stimulus uses KBPrompt, each bound to the config's elements.
 */
using RALNOFEN.Scripting;
using RALNOFEN.Scripting.Info;
using zalsatiaAssignments;

using KnowledgeBuilder;

using KBGeneralTask;
using KBGeneralTask.Logger;
using KBGeneralTask.Presenter;
using KBGeneralTask.Response;
using KBGeneralTask.Task;
using UnityEngine;


public class KBBuilder : IGeneralTaskBuilder
{
    public IGeneralTaskController BuildTaskWithConfig(IGeneralTaskBuilderConfig builderConfig)
    {

        // unpack the config, assign a few values if needed
        KBBuilderConfig myBuilderConfig = builderConfig as KBBuilderConfig;

        // The config must be a KBBuilderConfig, or the as-cast gives null here. This assignment
        // comes before taskConfig is built, so imageSource reads this KBImagesDataSource.
        myBuilderConfig.imagesDataSource = new KBImagesDataSource();

        var imageSource = new KBImagesDataSource();

        //Configure Task, Algorithm, Trial, Response, and Stimulus
        var taskConfig = new KBTaskConfig
        {
            dataSource = myBuilderConfig.dataSource,
            imageSource = myBuilderConfig.imagesDataSource,
            trialFeedbackViewElements = myBuilderConfig.trialFeedbackViewElements,
            preTrialFeedbackViewElements = myBuilderConfig.preTrialFeedbackViewElements,
            doneTaskViewElements = myBuilderConfig.doneTaskViewElements,
            
        };
        Debug.Log(myBuilderConfig.preTrialFeedbackViewElements);
        var algorithm = new KBDifficultyAlgorithm();
        // Reads all four stage values from the data source, so dataSource must already be set on
        // the builder config.
        var algorithmConfig = new KBDifficultyAlgorithmConfig(taskConfig.dataSource.GetStageInfoTrial(), taskConfig.dataSource.GetStageInfoSets(), taskConfig.dataSource.GetStageInfoPassThreshold(), taskConfig.dataSource.GetStageInfoFailThreshold());
       
        var response = new KBResponse();
        var responseAffordance = new KBChoices();
        var stimulus = new GeneralStimulus();
        var stimulusAffordance = new KBPrompt();

        // Each affordance receives its UI elements before it is attached to its responder or
        // presenter, since the arguments are evaluated first.
        return new KBTask()
            .Configure(taskConfig)
            .SetAlgorithm(algorithm.Initialize(algorithmConfig))
            .SetTrial(new KnowledgeBuilder.Trial.KBTrial()
                .SetResponse(response            
                    .SetResponder(new GeneralResponder()
                        .SetAffordance(responseAffordance.SetElements(myBuilderConfig.choicesElements))))                    
                .SetStimulus(stimulus            
                    .SetPresenter(new GeneralPresenter()
                        .SetAffordance(stimulusAffordance.SetElements(myBuilderConfig.promptElements))))) as KBTask;
    }
}
