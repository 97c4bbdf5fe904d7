/*
 * Adds the distractor task's view elements to the Corsi view elements.
 */
using EFMatCongruency;

namespace EFMatCorsi
{
    public class EFMatComplexCorsiTaskControllerViewElements : EFMatCorsiTaskControllerViewElements
    {
        public EFMatCongruencyTaskControllerViewElements distractorTaskViewElements;
    }
}
