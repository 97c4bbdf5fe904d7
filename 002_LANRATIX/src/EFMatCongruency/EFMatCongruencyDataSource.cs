using System.Collections.Generic;
using EFMat;
using CielaSpike;
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
///<summary>
/// Contains and configures task data for the EFMatCongruency task.
///</summary>
public class EFMatCongruencyDataSource : ITaskDataSource
{
    protected EFMatCongruencyDataSourceConfig Config { get; set; }
    public List<EFMatCongruencyStimulusSet> StimulusSets { get; set; }

    ///<summary>
    /// Configure is called once to setup the data.
    ///</summary>
    public virtual void Configure(ITaskDataSourceConfig config)
    {
        // config must be an EFMatCongruencyDataSourceConfig. Any other type leaves Config null,
        // and the next line then throws a NullReferenceException.
        Config = (config as EFMatCongruencyDataSourceConfig);

        StimulusSets = Config.stimulusSets;

        // Runs after StimulusSets is assigned, so overrides can read the sets.
        CreateDataSets();
    }

    protected virtual void CreateDataSets()
    {
        
    }
    public virtual EFMatCongruencyDataset DatasetWithKey(string key)
    {
        return null;
    }
    public virtual EFMatCongruencyStimulusSet StimulusSetWithKey(string key)
    {
        // Returns the first set with a matching key. Returns null when none match or when
        // StimulusSets is null.
        return StimulusSets?.Find(set => set.key == key);
    }
}
}
