/*
 * Empty view configuration for a single response item.
 */
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeResponseItemViewConfig : ITaskViewConfig
    {
    }
}
