using LightJson;
using RALNOFEN.Parameters.Algorithms;

namespace Stimuli
{
    // A task stage whose trials an algorithm controls
    public abstract class ControlledStageInfo : GeneralBatteryStageInfo
    {
        public abstract IAlgorithm GetAlgorithm();

        // A new stage of the same kind holding the serialized data
        protected abstract ControlledStageInfo ConstructFromJson(JsonObject serialized);
    }
}
