using System.Collections.Generic;
using UnityEngine;
using SimpleStimulusResponse.Task.AssetSource.Resources;

namespace SimpleStimulusResponse.Task.ItemConfigurator
{
/// <summary>
/// Configuration object containing the needed information to present a selected trial to the
/// TaskController
/// </summary>
public class SimpleStimulusResponseTaskItemConfig
{
    /// <summary>
    /// Starts empty. SetStims replaces it with one entry per presentation type it could fetch.
    /// </summary>
    public List<ISimpleStimulusResponseResource> resources = new List<ISimpleStimulusResponseResource>();
}
}
