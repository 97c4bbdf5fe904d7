/*
 * Builds the Corsi assessment task. BuildTask starts from the base builder and writes three things
 * into the task config: the data source, the dataset chosen by UseDataset and the stimulus set
 * under key "example". It then sets the item configurator and its dataset config and builds. The
 * remaining overrides pick the assessment view elements and a mock-trial intro whose text depends
 * on whether the config is complex.
 */
using UnityEngine;

using RALNOFEN.Utility;
using TaskPattern;
using EFMat;

namespace EFMatCorsi
{
    public class EFMatCorsiAssessmentTaskBuilder : EFMatCorsiBaseTaskBuilder
    {
        public override ITask BuildTask()
        {
            GeneralTaskBuilder builder = BaseBuilder();
            _taskConfig.dataSource = _dataSource;
            // UseDataset is virtual, so subclasses that override it get their own dataset through
            // this same line.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            string key = "example";
            _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(key);
            builder.SetTaskConfig(_taskConfig);
            string stimTypeKey = "";
            // The key is passed as empty; the base ItemConfiguratorWithKey ignores it and returns
            // a new EFMatCorsiItemConfigurator.
            builder.SetItemConfigurator(ItemConfiguratorWithKey(stimTypeKey));
            // Reads the dataset assigned above, so it must come after the UseDataset assignment.
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));
            return builder.Build(BuilderConfig);
        }

        protected override EFMatCorsiDataset UseDataset(EFMatCorsiDataSource dataSource)
        {
            return dataSource.DatasetWithKey("Assessment");
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.taskViewElements;
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.taskViewElements.stimulusViewElements;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.taskViewElements.responseViewElements;
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            var infoViewConfig = new EFMatInfoViewConfig();
            bool isComplex = _taskConfig.isComplex;
            var bodySimple = "Repeat the order in which aliens appear.";
            var bodyComplex = "Remember the order in which aliens appear while responding to distress signals. Then repeat the order of aliens.";
            // Complex configs get the longer body, which adds responding to distress signals.
            var body = isComplex ? bodyComplex : bodySimple;
            infoViewConfig.title = "Let’s start the game.";
            infoViewConfig.body = body;
            infoViewConfig.buttonLabel = "";
            var config = new MockTrialActivityIntroConfig();
            config.infoViewConfig = infoViewConfig;
            // The intro starts on its own, with no wait for a click and no auto-play delay; the
            // button label is left empty.
            config.waitForClickToBegin = false;
            config.autoPlayDelay = 0f;
            config.activityControlsUFO = true;
            config.activityViewElements = _viewElements.mockTrialIntroViewElements;
            config.mockTrialProvider = new EFMatCorsiMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements);
            return config;
        }

        protected override ITaskView UseTaskIntroView()
        {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }
    }
}
