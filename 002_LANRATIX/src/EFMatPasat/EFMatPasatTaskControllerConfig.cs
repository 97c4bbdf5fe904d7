/*
 * Carries the scene view elements and task settings that EFMatPasatTaskController hands to
 * EFMatPasatTasks.
 */
using UnityEngine;
using EFMat;
using TaskPattern;

namespace EFMatPasat {
    public class EFMatPasatTaskControllerConfig : ITaskControllerConfig {
        public EFMatPasatTaskControllerViewElements viewElements;

        public EFMatPasatTaskConfig taskConfg;
    }
}
