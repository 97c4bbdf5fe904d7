/*
 * A plain task view for practice feedback that adds no behavior.
 */
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeTaskPracticeFeedbackView : GeneralTaskView
    {
    }
}
