using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
/// <summary>
/// The EFMatCongruencyItemConfigurator config. See EFMatCongruencyItemConfigurator and EFMatCongruencyDataset.
/// </summary>
public class EFMatCongruencyItemConfiguratorConfig : ITaskItemConfiguratorConfig
{
    /// <summary>
    /// May be null, since the base builder's UseDataset returns null unless overridden.
    /// </summary>
    public EFMatCongruencyDataset dataset;
}
}
