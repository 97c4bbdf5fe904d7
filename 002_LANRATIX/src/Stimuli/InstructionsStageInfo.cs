/*
 * A stage that holds a header and a page of instructions text. The header also serves as the
 * stage's name and summary text in stage lists.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    // A page of text under a header (InstructionsPanelUI shows it)
    [PropertyChoiceTitle("Instructions", "Instructions")]
    [PropertyChoiceInfo("Shows a page of instructions.")]
    [StringFieldDisplay("HeaderText", "Header", "Instructions")]
    [MultiLineStringFieldDisplay("InstructionsText", "Instructions", "")]
    public class InstructionsStageInfo : BatteryStageInfo
    {
        [DisplayInputField("HeaderText")]
        public string HeaderText { get; set; }

        [DisplayInputField("InstructionsText")]
        public string InstructionsText { get; set; }

        public override string DisplayStageTypeText => "Instructions";
        public override string DisplayText => HeaderText;
        public override string DisplayName => HeaderText;

        public InstructionsStageInfo()
        {
        }

        /// <summary>
        /// InitializeProperties runs first, so the header and instructions passed in replace
        /// whatever it set for those two properties.
        /// </summary>
        public InstructionsStageInfo(string headerText, string instructionsText)
        {
            ((IPropertyGroup)this).InitializeProperties();
            HeaderText = headerText;
            InstructionsText = instructionsText;
        }
    }
}
