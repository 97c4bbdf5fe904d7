/*
 * Feeds the base runner its stages one at a time from an enumerator taken at construction, so the
 * list is walked once, front to back.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RALNOFEN.Scripting;
using Stimuli.Components.Battery;

namespace Stimuli
{
    // Runs a fixed list of stages in order
    public class StandardBatteryStageRunner : BaseBatteryStageRunner
    {
        private readonly IEnumerator<BatteryStageInfo> stages;

        public StandardBatteryStageRunner(IEnumerable<BatteryStageInfo> stages, GlobalRuntimeContext scriptContext, MenuManager menuManager)
            : base(scriptContext, menuManager)
        {
            this.stages = stages.GetEnumerator();
        }

        protected override Task<BatteryStageInfo> AdvanceToNextStage()
        {
            // Null marks the end of the list, and once the enumerator is exhausted later calls
            // keep returning null.
            return Task.FromResult(stages.MoveNext() ? stages.Current : null);
        }
    }
}
