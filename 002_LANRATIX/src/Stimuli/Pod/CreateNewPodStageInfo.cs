/*
 * Lets the editor add a Pod stage: the user picks a name and one of the four PodStage kinds, and
 * SubmitNewBatteryStage turns that choice into a new concrete stage object. CreateNewPodStageInfo
 * only carries the choice. Its display and runtime members throw NotSupportedException, and it
 * reports itself as not testable, not visualizable and not using the standard editor.
 * PodStageExtensions supplies the display names used both for the dropdown and as the fallback
 * stage label.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using System;
using System.Collections.Generic;

namespace Stimuli.Pod
{
    [PropertyChoiceTitle("New Pod Stage", "", ChoiceRenderingModifier.Default)]
    [PropertyChoiceInfo("Add a new Pod stage.")]
    [StringFieldDisplay("StageName", "Stage Name", "")]
    [EnumDropdownDisplay("PodStage", "Pod Stage Type", (int)PodStage.Initialize, "GetPodStageList")]
    public class CreateNewPodStageInfo : BatteryStageInfo, ISubmitBatteryStageOverride
    {
        [DisplayInputField("StageName")]
        public string StageName { get; set; }
        [DisplayInputField("PodStage")]
        public PodStage PodStage { get; set; }

        public static List<ValueNamePair> GetPodStageList()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)PodStage.Initialize, PodStage.Initialize.ToDisplayName()),
                new ValueNamePair((int)PodStage.YesNo, PodStage.YesNo.ToDisplayName()),
                new ValueNamePair((int)PodStage.OpenInterval, PodStage.OpenInterval.ToDisplayName()),
                new ValueNamePair((int)PodStage.CustomSelection, PodStage.CustomSelection.ToDisplayName()),
            };
        }

        /// <summary>
        /// These members throw, so any code that lists or runs this object as a real stage fails
        /// here.
        /// </summary>
        public override string DisplayStageTypeText => throw new NotSupportedException();
        public override string DisplayText => throw new NotSupportedException();
        public override string DisplayName => throw new NotSupportedException();

        public override bool IsTestable => false;
        public override bool IsVisualizable => false;
        public override bool UsesStandardEditor => false;
        /// <summary>
        /// No check is done on the name, because SubmitNewBatteryStage replaces a blank one.
        /// </summary>
        public override bool CurrentValuesValid()
        {
            return true;
        }
        public override bool GetShouldRun(GlobalRuntimeContext globalContext)
        {
            throw new NotSupportedException();
        }
        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            throw new NotSupportedException();
        }

        BatteryStageInfo ISubmitBatteryStageOverride.SubmitNewBatteryStage()
        {
            var name = StageName;
            // Null, empty or whitespace names fall back to the type's display name; for example, "
            // " with YesNo becomes "Pod Yes/No Task".
            if (string.IsNullOrWhiteSpace(name))
            {
                name = PodStage.ToDisplayName();
            }
            BatteryStageInfo info;
            switch (PodStage)
            {
                case PodStage.Initialize:
                    info = new PodInitializationStageInfo();
                    break;
                case PodStage.YesNo:
                    info = new PodYesNoStageInfo();
                    break;
                case PodStage.OpenInterval:
                    info = new PodOpenIntervalStageInfo();
                    break;
                case PodStage.CustomSelection:
                    info = new PodCustomSelectionStageInfo();
                    break;
                // An undefined enum value is logged and then surfaces to the caller as
                // SubmitNewBatteryStageException, so no null stage is returned.
                default:
                    UnityEngine.Debug.LogError($"Unknown Pod stage: {PodStage}");
                    throw new SubmitNewBatteryStageException($"Unknown Pod stage: {PodStage}.");
            }
            ((IPropertyGroup)info).InitializeProperties();
            ((IPropertyGroup)info).BuildPartialPropertyGroup();
            // Only a GeneralBatteryStageInfo receives the label; for any other stage type the
            // chosen name is dropped.
            if (info is GeneralBatteryStageInfo generalInfo)
            {
                generalInfo.StageLabel = name;
            }
            return info;
        }
    }

    public static class PodStageExtensions
    {
        /// <summary>
        /// Gives the label used in the dropdown and as the default stage name.
        /// </summary>
        public static string ToDisplayName(this PodStage podStage)
        {
            switch (podStage)
            {
                case PodStage.Initialize:
                    return "Initialize Pod";
                case PodStage.YesNo:
                    return "Pod Yes/No Task";
                case PodStage.OpenInterval:
                    return "Pod Open Interval Task";
                case PodStage.CustomSelection:
                    return "Pod Custom Selection Task";
                default:
                    // Unknown values are logged and fall back to the enum's ToString, so callers
                    // still get a non-null name.
                    UnityEngine.Debug.LogError($"Unexpected PodStage: {podStage}");
                    return $"{podStage}";
            }
        }
    }
}
