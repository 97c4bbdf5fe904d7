/*
 * Task view whose elements are read as the summing task's controller view elements.
 */
using UnityEngine;
using EFMat;

namespace EFMatPasat {
    public class EFMatPasatTaskControllerView : TaskPattern.GeneralTaskView {

        private EFMatPasatTaskControllerViewElements _elements {
            get { return Elements as EFMatPasatTaskControllerViewElements; }
        }
    }
}
