/*
 * Tutorial task whose NextTrial ignores the algorithm value and returns the current trial, so
 * every next trial is the same trial object.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyTutorialTask : EFMatTutorialTask
    {
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            Debug.Log("[EFMatFluencyTutorialTask] NextTrial\n");
            return currentTrial;
        }
    }
}
