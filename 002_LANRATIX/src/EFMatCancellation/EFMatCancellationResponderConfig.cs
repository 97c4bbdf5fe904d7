/*
 * Adds a flag that turns the row timeout on or off.
 */
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationResponderConfig : GeneralTaskResponderConfig
    {
        // Behaviors
        public bool canTimeout;
    }
}
