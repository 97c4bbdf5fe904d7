/*
 * Passes in the dataset that the item configurator draws trials from.
 */
using UnityEngine;
using EFMat;

namespace EFMatPasat {
    public class EFMatPasatItemConfiguratorConfig : TaskPattern.ITaskItemConfiguratorConfig {
        public EFMatPasatDataset dataset;
    }
}
