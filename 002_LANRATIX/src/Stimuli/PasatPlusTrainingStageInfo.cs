/*
 * Stage configuration for PASAT Plus Training, exposing two dropdowns: cue type and response type.
 * Each EnumDropdownDisplay names a static method by string, GetCueType or GetResponseType, and
 * that method supplies the choices. Each list holds one option, so the defaults Single and
 * MultipleChoice are the only selectable values.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Configuration for playing the PASAT Plus Training Task.  The Pasat Plus Task is given by Task Name "PasatPlusTraining".
    /// </summary>
    [
        PropertyChoiceTitle("PASAT Plus Training", "PasatPlusTraining"), PropertyChoiceInfo("PASAT Plus Training"),
     StringFieldDisplay("StageLabel", "Stage Label", "PASAT Plus Training"),
        EnumDropdownDisplay("CueType", "Cue Type", (int)PasatPlusTraining.PasatPlusTrainingProperties.CueType.Single, "GetCueType"),
     EnumDropdownDisplay("ResponseType", "Response Type", (int)PasatPlusTraining.PasatPlusTrainingProperties.ResponseType.MultipleChoice, "GetResponseType")
    ]
    public class PasatPlusTrainingStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// Receives the CueType dropdown's selection; the list values are the enum members cast to
        /// int.
        /// </summary>
        [DisplayInputField("CueType")]
        public PasatPlusTraining.PasatPlusTrainingProperties.CueType CueType { get; set; }
        
        /// <summary>
        /// Receives the ResponseType dropdown's selection, built the same way from GetResponseType.
        /// </summary>
        [DisplayInputField("ResponseType")]
        public PasatPlusTraining.PasatPlusTrainingProperties.ResponseType ResponseType { get; set; }

        public override string DisplayStageTypeText { get { return "PASAT Plus Training Task"; } }
        public override string DisplayText { get { return StageLabel; } }
        public override string DisplayName { get { return StageLabel; } }

        /// <summary>
        /// The attribute refers to this method only by the string GetCueType, so renaming it
        /// detaches the dropdown from its choices.
        /// </summary>
        public static System.Collections.Generic.List<RALNOFEN.Parameters.ValueNamePair> GetCueType()
        {
            return new System.Collections.Generic.List<RALNOFEN.Parameters.ValueNamePair> {
                new RALNOFEN.Parameters.ValueNamePair((int)PasatPlusTraining.PasatPlusTrainingProperties.CueType.Single, "Single"),
            };
        }

        /// <summary>
        /// Referenced by name from the ResponseType attribute; adding another entry here is what
        /// would make a second response type selectable.
        /// </summary>
        public static System.Collections.Generic.List<RALNOFEN.Parameters.ValueNamePair> GetResponseType()
        {
            return new System.Collections.Generic.List<RALNOFEN.Parameters.ValueNamePair> {
                new RALNOFEN.Parameters.ValueNamePair((int)PasatPlusTraining.PasatPlusTrainingProperties.ResponseType.MultipleChoice, "MultipleChoice"),
            };
        } 
    }
}
