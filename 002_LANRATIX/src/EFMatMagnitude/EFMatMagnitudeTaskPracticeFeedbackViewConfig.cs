/*
 * Empty configuration for the practice feedback view.
 */
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeTaskPracticeFeedbackViewConfig : ITaskViewConfig
    {
    }
}
