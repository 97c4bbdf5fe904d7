using System;
using System.Collections.Generic;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;

namespace Stimuli
{
    // One stage of a battery: the parameters that the battery runner hands to the screen or task that runs it
    public abstract class BatteryStageInfo : CommonPropertyGroup
    {
        // The kind of stage, its summary and its name, as the battery lists and messages show them
        public abstract string DisplayStageTypeText { get; }
        public abstract string DisplayText { get; }
        public abstract string DisplayName { get; }

        public virtual bool IsTestable => true;
        public virtual bool IsVisualizable => false;
        public virtual bool UsesStandardEditor => true;

        public virtual bool CurrentValuesValid()
        {
            return true;
        }

        // Whether the stage runs when the battery reaches it
        public virtual bool GetShouldRun(GlobalRuntimeContext globalContext)
        {
            return true;
        }

        // Visited from the last stage to the first: the variables this stage writes are satisfied, those it reads required
        public virtual void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            rectifier.Rectify(this);
        }

        // Adds the downloadable stimulus modules that the stage needs
        public virtual void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
        }
    }

    // A stage that the battery shows under its label
    public abstract class GeneralBatteryStageInfo : BatteryStageInfo
    {
        [DisplayInputField("StageLabel")]
        public string StageLabel { get; set; }
    }

    // A choice of the "new stage" list that builds the stage to add, in place of being added itself
    public interface ISubmitBatteryStageOverride
    {
        BatteryStageInfo SubmitNewBatteryStage();
    }

    public class SubmitNewBatteryStageException : Exception
    {
        public SubmitNewBatteryStageException(string message)
            : base(message)
        {
        }
    }

    // A stage as the battery editor's list holds it
    public class BatteryStageUIInfo
    {
        public BatteryStageInfo StageInfo { get; }

        public BatteryStageUIInfo(BatteryStageInfo stageInfo)
        {
            StageInfo = stageInfo;
        }
    }
}
