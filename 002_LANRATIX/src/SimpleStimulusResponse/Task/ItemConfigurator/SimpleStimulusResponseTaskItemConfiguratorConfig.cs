using UnityEngine;
using TaskPattern;
using SimpleStimulusResponse.Task.AssetSource.AssetSet;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.Logging.Events;

namespace SimpleStimulusResponse.Task.ItemConfigurator
{
/// <summary>
/// Container class to configure a SimpleStimulusResponseTaskItemConfigurator.
/// Holds the trial configuration availible to the configurator
/// </summary>
public class SimpleStimulusResponseTaskItemConfiguratorConfig : ITaskItemConfiguratorConfig
{   
    /// <summary>
    /// Used as given, without null checks, by UpdateConfiguration and SetStims.
    /// </summary>
    public ISimpleStimulusResponseEventLogger trialEventLogger;
    public SimpleStimulusResponseAssetSet assetSet;
    /// <summary>
    /// May be null, in which case no trial is selected.
    /// </summary>
    public SimpleStimulusResponseTaskDataset dataset;
}
}
