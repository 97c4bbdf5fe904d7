using TaskPattern;
using UnityEngine;

using EFMat;
namespace EFMatCongruency
{
    /// <summary>
    /// General task controller view to manage the appearance of class EFMatCongruencyTaskController.
    /// </summary>
    public class EFMatCongruencyTaskControllerView : GeneralTaskView
    {
        /// <summary>
        /// Null when Elements is not an EFMatCongruencyTaskControllerViewElements.
        /// </summary>
        private EFMatCongruencyTaskControllerViewElements _elements
        {
            get { return Elements as EFMatCongruencyTaskControllerViewElements; }
        }
    }
}
