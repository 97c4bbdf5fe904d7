using System;
using System.Collections.Generic;
using RALNOFEN.Scripting;

namespace RALNOFEN.Parameters
{
    // The outcome of moving controlled parameters to a step: Finished once a step lies past what they can take
    [Flags]
    public enum StepStatus
    {
        Success = 0,
        Finished = 1
    }

    // A parameter whose value follows the step of the control source it is linked to
    public abstract class ControlledParameterTemplate : CommonPropertyGroup
    {
        public abstract bool CouldStepTo(int stepNumber);

        public abstract StepStatus StepTo(int stepNumber);

        // Fixes the parameter at the (possibly fractional) step value that the task settled on
        public abstract void FinalizeParameters(double stepValue);
    }

    // A part of a stage that steps the controlled parameters linked to it
    public interface IControlSource
    {
        int GetSourceCount();
        string GetSourcePathDisplayName(int index);
        void RegisterControlledParameters(IEnumerable<ControlledParameterTemplate> controlledTemplates);
        void CleanupLinks();
        void PopulateScriptContext(GlobalRuntimeContext scriptContext);
    }
}
