/*
 * Carries the dataset that the item configurator draws trials from.
 */
using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public EFMatCorsiDataset dataset;
    }
}
