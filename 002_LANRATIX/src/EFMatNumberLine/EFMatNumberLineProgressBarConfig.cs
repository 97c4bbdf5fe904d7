/*
 * Empty config type for the progress bar; it holds no settings.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine
{
    public class EFMatNumberLineProgressBarConfig : ITaskConfig
    {
    }
}
