/*
 * A plain task view for one response item that adds no behavior.
 */
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeResponseItemView : GeneralTaskView
    {

    }
}
