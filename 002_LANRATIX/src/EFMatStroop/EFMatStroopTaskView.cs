/*
 * Stroop task view that adds only _elements, which casts Elements to EFMatStroopTaskViewElements
 * and yields null for any other type.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop
{
    public class EFMatStroopTaskView : EFMatComparisonTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate
    {

        private EFMatStroopTaskViewElements _elements
        {
            get
            {
                return Elements as EFMatStroopTaskViewElements;
            }
        }
    }
}
