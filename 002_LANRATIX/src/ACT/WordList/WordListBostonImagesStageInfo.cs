/*
 * Declares the settings of the Boston picture-naming stage and the choice of how each picture's
 * trial ends. GetImageSetChoices fills the image set dropdown from the set names that ACTLibrary
 * reports, and PopulateModuleTypes records that the stage needs the ACT module. The display
 * attributes keep each time in whole milliseconds at or above 0.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    // Shows the pictures of an image set of the ACT library one at a time and records the participant naming each
    [PropertyChoiceTitle("Word List: Boston Images", "WordListBostonImages")]
    [PropertyChoiceInfo("Shows pictures and records the participant naming them")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Boston Naming")]
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Name the Pictures")]
    [StringFieldDisplay(nameof(ImageCaption), "Image Caption", "")]
    [StringFieldDisplay(nameof(NextButtonText), "Next Button Text", "Next")]
    [StringDropdownDisplay(nameof(ImageSet), "Image Set", nameof(GetImageSetChoices))]
    [BoolDisplay(nameof(UseNewImages), "Use New Images", false)]
    [IntFieldDisplay(nameof(MinRecordTime), "Minimum Record Time", 2000, minValue: 0, units: "ms")]
    [IntFieldDisplay(nameof(IntertrialInterval), "Intertrial Interval", 500, minValue: 0, units: "ms")]
    public class WordListBostonImagesStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(TitleText))] public string TitleText { get; set; }
        [DisplayInputField(nameof(ImageCaption))] public string ImageCaption { get; set; }
        [DisplayInputField(nameof(NextButtonText))] public string NextButtonText { get; set; }
        /// <summary>
        /// Holds one of the names GetImageSetChoices offered, stored as text.
        /// </summary>
        [DisplayInputField(nameof(ImageSet))] public string ImageSet { get; set; }
        [DisplayInputField(nameof(UseNewImages))] public bool UseNewImages { get; set; }
        [DisplayInputField(nameof(MinRecordTime))] public int MinRecordTime { get; set; }
        [DisplayInputField(nameof(IntertrialInterval))] public int IntertrialInterval { get; set; }

        /// <summary>
        /// Only the two listed end types are offered; the timeout one adds MaxRecordTime, and the
        /// next-button one has no settings.
        /// </summary>
        [AppendSelection(typeof(EndTrialTypeContinueButton), typeof(EndTrialTypeTimeout))]
        public IEndTrialType EndTrialType { get; set; }

        public override string DisplayStageTypeText => "Boston Images";

        /// <summary>
        /// Adds to the caller's collection without clearing it or checking whether ACT is already
        /// there, so types from several stages can be gathered into one collection.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.ACT);
        }

        /// <summary>
        /// Static because the dropdown attribute above names it by nameof; it returns whatever list
        /// ACTLibrary gives.
        /// </summary>
        public static List<string> GetImageSetChoices()
        {
            return ACTLibrary.GetBostonSetNames();
        }
    }

    // How a picture's trial ends
    [PropertyGroupTitle("End Trial", "EndTrialType")]
    public interface IEndTrialType : IPropertyGroup
    {
    }

    // Only by the next button
    [PropertyChoiceTitle("Next Button", "ContinueButton", StandardChoiceRendering)]
    public class EndTrialTypeContinueButton : CommonPropertyGroup, IEndTrialType
    {
    }

    // By the next button, or once MaxRecordTime has passed
    [PropertyChoiceTitle("Next Button or Timeout", "Timeout", StandardChoiceRendering)]
    [IntFieldDisplay(nameof(MaxRecordTime), "Maximum Record Time", 20000, minValue: 0, units: "ms")]
    public class EndTrialTypeTimeout : CommonPropertyGroup, IEndTrialType
    {
        /// <summary>
        /// Milliseconds, default 20000 per the attribute above; it exists only on this end type, so
        /// the next-button choice has no limit to set.
        /// </summary>
        [DisplayInputField(nameof(MaxRecordTime))] public int MaxRecordTime { get; set; }
    }
}
