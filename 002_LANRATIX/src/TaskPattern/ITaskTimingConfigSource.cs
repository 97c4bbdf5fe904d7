/*
 * Exposes a settable timing configuration for a task source.
 */
using UnityEngine;

namespace TaskPattern
{
    public interface ITaskTimingConfigSource
    {
        ITaskTimingConfig TimingConfig { get; set; }
    }
}
