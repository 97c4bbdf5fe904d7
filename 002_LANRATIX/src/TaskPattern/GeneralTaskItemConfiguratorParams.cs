/*
 * Public-field holder for one trial's result, output and index.
 */
using UnityEngine;

namespace TaskPattern
{
    public class GeneralTaskItemConfiguratorParams : ITaskItemConfiguratorParams
    {
        public ITaskTrialResult trialResult;
        public ITaskTrialOutput trialOutput;
        public int trialIndex;
    }
}
