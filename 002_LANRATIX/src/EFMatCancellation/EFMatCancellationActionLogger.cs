/*
 * Declares an action logger type and its record type, both without members.
 */
using LightJson;
using RALNOFEN.IO;


namespace EFMatCancellation
{
    public class EFMatCancellationActionLogger
    {
    }

    public class EFMatCancellationActionLoggerRecord
    {
    }
}
