/*
 * Wires the shared parts of a stimulus-response task into a GeneralTaskBuilder through a chain of
 * virtual Use* hooks. A subclass changes a part by overriding its hook. BaseBuilder calls the
 * hooks in a fixed order: task, trial, stimulus, responder, response, logging, then the algorithm.
 * The caller must set DataSource, AssetSource, TaskConfig, ViewElements and BuilderConfig first.
 * The stimulus and response views both read the feedback elements from ViewElements, so
 * ViewElements must be a SimpleStimulusResponseTaskViewElements. The intro and outro hooks default
 * to null, so AddTaskIntro and AddTaskOuter only set a null activity unless a subclass overrides
 * those hooks.
 */
using UnityEngine;
using TaskPattern;
using SimpleStimulusResponse.Task.Task;
using SimpleStimulusResponse.Task.Trial;
using SimpleStimulusResponse.Task.Stimulus;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Logging;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.AssetSource.AssetSet;
using SimpleStimulusResponse.Task.AssetSource;
using SimpleStimulusResponse.Task.DataSource.Dataset;

namespace SimpleStimulusResponse.Task.Builder
{
    public class SimpleStimulusResponseTaskBaseTaskBuilder
    {
        public ITaskDataSource DataSource { get; set; }
        public SimpleStimulusResponseAssetSource AssetSource { get; set; }
        public ITaskConfig TaskConfig { get; set; }
        public ITaskViewElements ViewElements { get; set; }
        /// <summary>
        /// This is null when ViewElements is another ITaskViewElements type, and UseStimulusView
        /// and UseResponseView then throw when they read feedbackViewElements.
        /// </summary>
        private SimpleStimulusResponseTaskViewElements _viewElements => ViewElements as SimpleStimulusResponseTaskViewElements;

        public ITaskBuilderConfig BuilderConfig { get; set; }

        /// <summary>
        /// The base version builds without an item configurator. The practice and assessment
        /// subclasses override this to add one.
        /// </summary>
        public virtual ITask BuildTask()
        {
            return BaseBuilder().Build(BuilderConfig);
        }

        /// <summary>
        /// This returns the builder without calling Build, so callers can add more parts, such as
        /// the item configurator, before building.
        /// </summary>
        protected virtual GeneralTaskBuilder BaseBuilder()
        {
            var builder = new GeneralTaskBuilder();

            builder.SetTask(UseTask());
            builder.SetTaskConfig(TaskConfig);
            builder.SetTaskView(UseTaskView());
            builder.SetTaskViewElements(UseTaskViewElements());

            builder.SetTrial(UseTrial());

            builder.SetStimulusView(UseStimulusView());
            builder.SetStimulusViewElements(UseStimulusViewElements());

            builder.SetResponder(UseResponder());
            // If TaskConfig does not implement ITaskTimingConfigSource, null is passed here, and
            // the responder config ends up with no timing config.
            var timingConfig = TaskConfig is ITaskTimingConfigSource source ? source.TimingConfig : null;
            builder.SetResponderConfig(UseResponderConfig(timingConfig));

            builder.SetResponseView(UseResponseView());
            builder.SetResponseViewElements(UseResponseViewElements());

            builder.SetTrialLogger(UseTrialLogger());
            builder.SetSummaryLogger(UseSummaryLogger());
            builder.SetAccumulator(UseAccumulator());

            // The algorithm is set directly to a new InfiniteSequenceAlgorithm, not through the
            // UseAlgorithm hook, so overriding UseAlgorithm does not change what BaseBuilder sets.
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());

            return builder;
        }

        /// <summary>
        /// The intro is always set, even when it is null. Its config, view, view config and
        /// elements are requested only for a non-null intro.
        /// </summary>
        protected virtual void AddTaskIntro(GeneralTaskBuilder builder)
        {
            var taskIntro = UseTaskIntro();
            builder.SetTaskIntro(taskIntro);
            if (taskIntro != null)
            {
                builder.SetTaskIntroConfig(UseTaskIntroConfig());
                builder.SetTaskIntroView(UseTaskIntroView());
                builder.SetTaskIntroViewConfig(UseTaskIntroViewConfig());
                builder.SetTaskIntroViewElements(UseTaskIntroViewElements());
            }
        }
        /// <summary>
        /// This mirrors AddTaskIntro for the outro: a null outro is set, and its other parts are
        /// skipped.
        /// </summary>
        protected virtual void AddTaskOuter(GeneralTaskBuilder builder)
        {
            var taskOutro = UseTaskOutro();
            builder.SetTaskOutro(taskOutro);
            if (taskOutro != null)
            {
                builder.SetTaskOutroConfig(UseTaskOutroConfig());
                builder.SetTaskOutroView(UseTaskOutroView());
                builder.SetTaskOutroViewConfig(UseTaskOutroViewConfig());
                builder.SetTaskOutroViewElements(UseTaskOutroViewElements());
            }
        }

        #region Task
        protected virtual TaskPattern.GeneralTask UseTask()
        {
            return new SimpleStimulusResponseTask();
        }
        protected virtual TaskPattern.GeneralTaskView UseTaskView()
        {
            return null;
        }
        protected virtual ITaskViewElements UseTaskViewElements()
        {
            return null;
        }
        #endregion

        #region TaskIntro - TaskOutro
        protected virtual ITaskActivity UseTaskIntro()
        {
            return null;
        }
        protected virtual ITaskActivityConfig UseTaskIntroConfig()
        {
            return null;
        }
        protected virtual ITaskView UseTaskIntroView()
        {
            return null;
        }
        protected virtual ITaskViewConfig UseTaskIntroViewConfig()
        {
            return null;
        }
        protected virtual ITaskViewElements UseTaskIntroViewElements()
        {
            return null;
        }
        protected virtual ITaskActivity UseTaskOutro()
        {
            return null;
        }
        protected virtual ITaskActivityConfig UseTaskOutroConfig()
        {
            return null;
        }
        protected virtual ITaskView UseTaskOutroView()
        {
            return null;
        }
        protected virtual ITaskViewConfig UseTaskOutroViewConfig()
        {
            return null;
        }
        protected virtual ITaskViewElements UseTaskOutroViewElements()
        {
            return null;
        }
        #endregion

        #region Trial
        protected virtual GeneralTaskTrial UseTrial()
        {
            return new SimpleStimulusResponseTaskTrial();
        }
        #endregion

        #region Stimulus
        /// <summary>
        /// Both the stimulus view and the response view get the same feedbackViewElements reference
        /// from the layout.
        /// </summary>
        protected virtual GeneralTaskView UseStimulusView()
        {
            return new SimpleStimulusResponseTaskStimulusView
            {
                _feedbackElements = _viewElements.feedbackViewElements
            };
        }
        protected virtual ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }
        #endregion

        #region Response
        protected virtual GeneralTaskResponder UseResponder()
        {
            return new SimpleStimulusResponseTaskResponder();
        }
        /// <summary>
        /// The "as" cast drops any timing config that is not a GeneralTaskTimingConfig, so such a
        /// config arrives here as null.
        /// </summary>
        protected virtual GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            return new SimpleStimulusResponseTaskResponderConfig
            {
                timingConfig = timingConfig as GeneralTaskTimingConfig
            };
        }
        protected virtual GeneralTaskResponseView UseResponseView()
        {
            return new SimpleStimulusResponseTaskResponseView
            {
                _feedbackElements = _viewElements.feedbackViewElements
            };
        }
        protected virtual ITaskViewElements UseResponseViewElements()
        {
            return null;
        }
        #endregion

        #region Logging
        protected virtual GeneralTaskTrialLogger UseTrialLogger()
        {
            return new SimpleStimulusResponseTaskTrialLogger();
        }
        protected virtual GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new SimpleStimulusResponseTaskSummaryLogger();
        }
        protected virtual GeneralTaskAccumulator UseAccumulator()
        {
            return new SimpleStimulusResponseTaskAccumulator();
        }
        #endregion
        
        #region SequenceAlgorithm
        protected SimpleSequenceAlgorithm UseSimpleSequenceAlgorithm()
        {
            return new SimpleSequenceAlgorithm();
        }

        /// <summary>
        /// len is passed unchanged to the SimpleSequenceAlgorithmConfig constructor.
        /// </summary>
        protected SimpleSequenceAlgorithmConfig UseSimpleSequenceAlgorithmConfig(int len)
        {
            return new SimpleSequenceAlgorithmConfig(len);
        }
        
        protected InfiniteSequenceAlgorithm UseInfiniteSequenceAlgorithm()
        {
            return new InfiniteSequenceAlgorithm();
        }
        
        protected virtual ITaskAlgorithm UseAlgorithm()
        {
            return null;
        }

        protected virtual ITaskAlgorithmConfig UseAlgorithmConfig()
        {
            return null;
        }
        #endregion

        #region ItemConfigurator
        protected virtual ITaskItemConfigurator UseItemConfigurator()
        {
            return new SimpleStimulusResponseTaskItemConfigurator();
        }
        /// <summary>
        /// The TaskConfig cast with "as" is dereferenced at once, so any other config type throws
        /// NullReferenceException. A dataset of another ITaskDataset type becomes null through its
        /// cast.
        /// </summary>
        protected virtual ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig(
            ITaskDataset dataset = null, SimpleStimulusResponseAssetSet assetSet = null)
        {
            return new SimpleStimulusResponseTaskItemConfiguratorConfig
            {
                trialEventLogger = (TaskConfig as SimpleStimulusResponseTaskConfig).TrialEventLogger,
                dataset = dataset as SimpleStimulusResponseTaskDataset,
                assetSet = assetSet
            };
        }
        #endregion
    }
}
