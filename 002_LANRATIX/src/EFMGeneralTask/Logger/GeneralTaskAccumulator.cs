using UnityEngine;
using EFMGeneralTask.Trial;

namespace EFMGeneralTask.Logger
{
   // high level view of tasks and trials to select tasks or trials from
    public class GeneralTaskAccumulator : IGeneralTaskAccumulator
    {
        public void AddTrialOutput(IGeneralTrialOutput trialOutput)
        {
            
        }

        /// <summary>
        /// Returns null here, so the summary logger receives a record whose accumulatorOutput is
        /// null.
        /// </summary>
        public IGeneralTaskAccumulatorOutput Output()
        {
            return null;
        }
    }



    public class  GeneralTaskAccumulatorOutput : IGeneralTaskAccumulatorOutput
    {

    }
}
