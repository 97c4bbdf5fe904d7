using UnityEngine;
using TaskPattern;

namespace SimpleStimulusResponse.Task.ItemConfigurator
{
/// <summary>
/// Used when updating the configration for a given trial. 
/// </summary>
public class SimpleStimulusResponseTaskItemConfiguratorParams : ITaskItemConfiguratorParams
{
    /// <summary>
    /// Zero-based; logged as trialNumber plus one.
    /// </summary>
    public int trialIndex;
    public bool isCorrect;
}
}
