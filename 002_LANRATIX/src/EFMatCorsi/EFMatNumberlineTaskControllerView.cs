/*
 * Task view that reads its Elements as the Corsi controller's view elements.
 */
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatNumberlineTaskControllerView : GeneralTaskView
    {
        private EFMatCorsiTaskControllerViewElements _elements => Elements as EFMatCorsiTaskControllerViewElements;
    }
}
