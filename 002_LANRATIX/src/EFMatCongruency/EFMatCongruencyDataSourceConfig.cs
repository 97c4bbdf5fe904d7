using TaskPattern;
using System.Collections.Generic;
using EFMat;

namespace EFMatCongruency
{
///<summary>
/// Contains configuration for EFMatCongruencyDataSource.
///</summary>
public class EFMatCongruencyDataSourceConfig : ITaskDataSourceConfig
{
    /// <summary>
    /// The data source keeps this same list object, so later changes to it are seen there.
    /// </summary>
    public List<EFMatCongruencyStimulusSet> stimulusSets;
}
}
