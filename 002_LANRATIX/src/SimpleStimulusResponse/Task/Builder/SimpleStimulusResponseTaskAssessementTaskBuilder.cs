/*
 * Builds the scored (non-practice) task. It starts from the base builder's shared wiring, then
 * writes the "assessment" dataset and asset set onto the task config and sets IsPractice to false.
 * It then adds an item configurator whose config carries that same dataset and asset set, and
 * builds with BuilderConfig.
 */
using SimpleStimulusResponse.Task.AssetSource.AssetSet;
using SimpleStimulusResponse.Task.AssetSource;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using TaskPattern;
using UnityEngine.Assertions;

namespace SimpleStimulusResponse.Task.Builder
{
    public class SimpleStimulusResponseTaskAssessementTaskBuilder : SimpleStimulusResponseTaskBaseTaskBuilder
    {
        /// <summary>
        /// Each of these casts gives null when the property holds a different type, and the members
        /// that read them then throw NullReferenceException.
        /// </summary>
        protected Task.SimpleStimulusResponseTaskConfig _taskConfig => TaskConfig as Task.SimpleStimulusResponseTaskConfig;
        protected Task.SimpleStimulusResponseTaskViewElements _viewElements => ViewElements as Task.SimpleStimulusResponseTaskViewElements;
        protected DataSource.SimpleStimulusResponseTaskDataSource _dataSource => DataSource as DataSource.SimpleStimulusResponseTaskDataSource;
        protected SimpleStimulusResponseAssetSource _assetSource => AssetSource;

        public override ITask BuildTask()
        {
            var builder = BaseBuilder();
            // These fields are written to the config object after BaseBuilder has already handed
            // it to the builder, so they must be set before Build is called.
            _taskConfig.dataset = UseDataset(_dataSource);
            _taskConfig.assetSet = UseAssetSet(_assetSource);
            _taskConfig.IsPractice = false;
            builder.SetItemConfigurator(UseItemConfigurator());
            // The configurator config reads the dataset and asset set back from _taskConfig, so
            // they match what the task config holds.
            builder.SetItemConfiguratorConfig(UseTaskItemConfiguratorConfig(_taskConfig.dataset, _taskConfig.assetSet));

            return builder.Build(BuilderConfig);
        }

        protected virtual SimpleStimulusResponseTaskDataset UseDataset(DataSource.SimpleStimulusResponseTaskDataSource dataSource)
        {
            return dataSource
                .DatasetWithKey("assessment");
        }
        
        protected virtual SimpleStimulusResponseAssetSet UseAssetSet(SimpleStimulusResponseAssetSource assetSource)
        {
            return assetSource
                .AssetSetWithKey("assessment");
        }

        /// <summary>
        /// BaseBuilder calls this hook, so the stimulus group comes from the selected layout's view
        /// elements rather than the base default of null.
        /// </summary>
        protected override ITaskViewElements UseStimulusViewElements() 
        { 
            return _viewElements.stimulusViewElements; 
        }
        protected override ITaskViewElements UseResponseViewElements() 
        { 
            return _viewElements.responseViewElements; 
        }
    }
}
