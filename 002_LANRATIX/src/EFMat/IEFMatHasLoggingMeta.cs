/*
 * Requires one read-write EFMatLoggingMeta property, LoggingMeta, on any implementing type.
 */
namespace EFMat
{
    public interface IEFMatHasLoggingMeta
    {
        EFMatLoggingMeta LoggingMeta { get; set; }
    }
}
