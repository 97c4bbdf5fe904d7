/*
 * Task view whose presentation only activates the container held in its elements.
 */
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiTaskView : TaskPattern.GeneralTaskView
    {
        EFMatCorsiTaskViewElements _elements => Elements as EFMatCorsiTaskViewElements;
        EFMatCorsiTaskViewConfig _config => Config as EFMatCorsiTaskViewConfig;

        protected override bool DoPresent()
        {
            // Elements must be EFMatCorsiTaskViewElements with container set, because the cast
            // result is used directly.
            _elements.container.gameObject.SetActive(true);
            return false;
        }
    }
}
