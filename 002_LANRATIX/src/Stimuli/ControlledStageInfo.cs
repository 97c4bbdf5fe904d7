using System.Collections.Generic;
using LightJson;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Scripting;

namespace Stimuli
{
    // A task stage whose trials an algorithm controls
    public abstract class ControlledStageInfo : GeneralBatteryStageInfo
    {
        public abstract IAlgorithm GetAlgorithm();

        // A new stage of the same kind holding the serialized data
        protected abstract ControlledStageInfo ConstructFromJson(JsonObject serialized);

        // Links the controlled parameters of the stage to its control source, before the first trial
        public virtual void InitializeScripts(GlobalRuntimeContext scriptContext)
        {
            if (this is IControlSource controlSource)
            {
                controlSource.CleanupLinks();
                controlSource.RegisterControlledParameters(ControlledParameters(this));
            }
        }

        // Sets the stage up for its first trial (the parameters of this program's stages need nothing more)
        public virtual void Initialize()
        {
        }

        // Writes the stage's outputs and the values its control source settled on to the script context
        public virtual void PopulateOutputs(GlobalRuntimeContext scriptContext)
        {
            this.PopulateScriptContextOutputs(scriptContext);
            if (this is IControlSource controlSource)
            {
                controlSource.PopulateScriptContext(scriptContext);
            }
        }

        // The current values of the controlled parameters, by their group path, for a trial's log
        public virtual JsonObject GetLoggedParameters()
        {
            var logged = new JsonObject();
            foreach (ControlledParameterTemplate controlled in ControlledParameters(this))
            {
                logged[controlled.GetGroupPath()] = controlled.Serialize();
            }
            return logged;
        }

        public virtual void Cleanup()
        {
            if (this is IControlSource controlSource)
            {
                controlSource.CleanupLinks();
            }
        }

        private static IEnumerable<ControlledParameterTemplate> ControlledParameters(IPropertyGroup group)
        {
            foreach (IPropertyGroup child in PropertyGroupExtensions.ChildGroups(group))
            {
                if (child is ControlledParameterTemplate controlled)
                {
                    yield return controlled;
                }
                foreach (ControlledParameterTemplate inner in ControlledParameters(child))
                {
                    yield return inner;
                }
            }
        }
    }
}
