/*
 * Configure stores the config, which is null if it is another type, then runs CreateConfigs and
 * returns itself. EFMatCongruencyTask sets trialIndex and then calls UpdateConfiguration.
 */
using UnityEngine;

using TaskPattern;

namespace EFMatCongruency
{
/// <summary>
/// The item configurator class prepares data necessary for displaying an item.
/// </summary>
public class EFMatCongruencyItemConfigurator : ITaskItemConfigurator
{
    protected EFMatCongruencyDatasetItem _trial;
    public EFMatCongruencyItemConfiguratorConfig Config;
    /// <summary>
    /// Written by EFMatCongruencyTask.NextTrial from the sequence index just before
    /// UpdateConfiguration runs.
    /// </summary>
    public int trialIndex;

    public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
    {
        Config = config as EFMatCongruencyItemConfiguratorConfig;
        CreateConfigs();
        return this;
    }

    protected virtual void CreateConfigs()
    {
    }

    public virtual void UpdateConfiguration() {}

    public EFMatCongruencyDatasetItem Trial()
    {
        return _trial;
    }
}
}
