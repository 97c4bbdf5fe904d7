/*
 * Per-row list of item display configs, built fresh by the item configurator.
 */
using System.Collections.Generic;

namespace EFMatCancellation
{
    public class EFMatCancellationDataSetRowConfig
    {
        public List<EFMatCancellationDataSetItemConfig> itemConfigs = 
            new List<EFMatCancellationDataSetItemConfig>();
    }
}
