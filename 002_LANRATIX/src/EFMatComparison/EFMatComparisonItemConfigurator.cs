/*
 * Holds the data for the current comparison trial. Configure stores the configurator config and
 * runs the CreateConfigs hook. The task sets trialIndex and calls UpdateConfiguration before each
 * trial, then reads the item through Trial().
 */
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonItemConfigurator : ITaskItemConfigurator
    {
        public EFMatComparisonItemConfiguratorConfig Config;

        protected EFMatComparisonDatasetItem _trial;

        public int trialIndex;

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            // The cast yields null for any other config type, leaving Config null without an
            // error.
            Config = config as EFMatComparisonItemConfiguratorConfig;
            CreateConfigs();

            return this;
        }

        protected virtual void CreateConfigs()
        {
        }

        public virtual void UpdateConfiguration()
        {
        }

        public EFMatComparisonDatasetItem Trial()
        {
            return _trial;
        }
    }
}
