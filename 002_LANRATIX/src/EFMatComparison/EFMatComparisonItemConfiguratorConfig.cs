/*
 * Hands the comparison dataset to the item configurator through Configure.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public EFMatComparisonDataset dataset;
    }
}
