/*
 * Pairs the Corsi view elements with the Corsi task config for a controller.
 */
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTaskControllerConfig : ITaskControllerConfig
    {
        public EFMatCorsiTaskControllerViewElements viewElements;
        public EFMatCorsiTaskConfig taskConfg;
    }
}
