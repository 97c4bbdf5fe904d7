using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorTaskConfig : EFMatCongruencyTaskConfig, ITaskTimingConfigSource, IEFMatHasLoggingMeta
    {
        // Logging
        public EFMatLoggingMeta LoggingMeta {get; set;}

        public ITaskTimingConfig TimingConfig { get; set; }
    }
}
