/*
 * Item configurator settings; the only value carried is an EFMatFluencyDataset.
 */
using RALNOFEN.Audio;
using TaskPattern;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace EFMatFluency
{
    public class EFMatFluencyItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public EFMatFluencyDataset dataset;
    }
}
