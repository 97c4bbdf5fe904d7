/*
 * Adds no members; the task casts its Config to this type.
 */
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorTaskConfig : EFMatCongruencyTaskConfig, ITaskTimingConfigSource, IEFMatHasLoggingMeta
    {
    }
}
