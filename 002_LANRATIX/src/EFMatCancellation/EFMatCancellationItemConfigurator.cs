/*
 * Turns dataset rows into per-item display configs for the task view. Configure stores the config,
 * which holds the dataset, and runs the CreateConfigs hook. After the caller sets trialIndex,
 * UpdateConfiguration fetches that row from the dataset, which also refreshes the dataset's
 * evaluator. It then copies each item into a new EFMatCancellationDataSetItemConfig and runs the
 * SetResponses hook.
 */
using TaskPattern;
using RALNOFEN.DataStructures.Generic;

namespace EFMatCancellation
{
    public class EFMatCancellationItemConfigurator : ITaskItemConfigurator
    {
        public EFMatCancellationItemConfiguratorConfig Config;
        public EFMatCancellationDataSetRowConfig StimConfigs { get; protected set; }

        /// <summary>
        /// Must be set before UpdateConfiguration; it indexes the dataset's row list directly.
        /// </summary>
        public int trialIndex;

        protected EFMatCancellationDatasetRow _trial;
        public EFMatCancellationDatasetRow Trial
        {
            get { return _trial; }
        }

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            this.Config = config as EFMatCancellationItemConfiguratorConfig;
            this.CreateConfigs();

            return this;
        }

        protected virtual void CreateConfigs()
        {
        }

        public virtual void UpdateConfiguration()
        {
            // Order matters: SetStim reads _trial, which NextTrial sets.
            NextTrial(trialIndex);
            SetStim();
            SetResponses();
        }

        protected virtual void NextTrial(int trialIndex)
        {
            var dataSet = Config.dataset;
            _trial = dataSet.NextTrial(trialIndex);
        }

        protected virtual void SetStim()
        {
            StimConfigs = RowConfig(_trial);
        }

        private EFMatCancellationDataSetRowConfig RowConfig(EFMatCancellationDatasetRow row)
        {
            // Builds a new list of new config objects, one per item in row order, so changing an
            // entry leaves the dataset item untouched.
            var rowConfig = new EFMatCancellationDataSetRowConfig();
            for (int i = 0; i < row.items.Count; i++)
            {
                rowConfig.itemConfigs.Add(StimConfig(row.items[i]));
            }
            return rowConfig;
        }

        protected EFMatCancellationDataSetItemConfig StimConfig(EFMatCancellationDatasetItem item)
        {
            return new EFMatCancellationDataSetItemConfig
            {
                petType = item.petType,
                imageIndex = item.imageIndex,
                isTarget = item.isTarget,
                state = item.state
            };
        }

        protected virtual void SetResponses()
        {

        }
    }


    public class EFMatCancellationItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public EFMatCancellationDataset dataset;
    }
}
