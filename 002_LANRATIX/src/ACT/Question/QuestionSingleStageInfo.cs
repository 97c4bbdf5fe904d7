/*
 * Declares the editable settings of a single-question stage and its parts. The answers are a
 * removable list of title-and-text entries. The answer check is a choice between no check and a
 * check against one named correct title. Each property is tied by its attributes to an editor
 * field declared on its type, and each of the two output names is paired with a key property of
 * its own.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace ACT.Question
{
    // One question with a button per answer; optionally shows whether the chosen answer is the correct one.
    // The chosen answer's title and the question are written to script variables.
    [PropertyChoiceTitle("Question: Single", "QuestionSingle")]
    [PropertyChoiceInfo("Asks one question with a choice of answers")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Question")]
    [MultiLineStringFieldDisplay(nameof(QuestionText), "Question Text", "")]
    [StringFieldDisplay(nameof(AnswerVariable), "Answer Variable", "")]
    [StringFieldDisplay(nameof(QuestionVariable), "Question Variable", "")]
    public class QuestionSingleStageInfo : QuestionBaseStageInfo
    {
        [DisplayInputField(nameof(QuestionText))] public string QuestionText { get; set; }

        /// <summary>
        /// Entries can be removed in the editor, so the list may hold any number of answers,
        /// including none.
        /// </summary>
        [PropertyGroupList("Answers", removable: true)]
        public List<AnswerStageElement> Answers { get; set; }

        /// <summary>
        /// Offers just the two listed check types; the correct-answer check names an AnswerTitle,
        /// not an AnswerText.
        /// </summary>
        [AppendSelection(typeof(NoAnswerCheckType), typeof(CorrectAnswerCheckType))]
        public IAnswerCheckType AnswerCheckType { get; set; }

        [OutputField(nameof(AnswerVariable))] public string AnswerVariable { get; set; }
        /// <summary>
        /// Holds the key tied to AnswerVariable by the same field name; QuestionVariableKey below
        /// is tied to QuestionVariable the same way.
        /// </summary>
        [DisplayOutputFieldKey(nameof(AnswerVariable))] public string AnswerVariableKey { get; set; }

        [OutputField(nameof(QuestionVariable))] public string QuestionVariable { get; set; }
        [DisplayOutputFieldKey(nameof(QuestionVariable))] public string QuestionVariableKey { get; set; }

        /// <summary>
        /// Fixed type text, whatever StageLabel is set to.
        /// </summary>
        public override string DisplayStageTypeText => "Question";
    }

    [PropertyGroupTitle("Answer")]
    [StringFieldDisplay(nameof(AnswerTitle), "Answer Title", "")]
    [MultiLineStringFieldDisplay(nameof(AnswerText), "Answer Text", "")]
    public class AnswerStageElement : CommonPropertyGroup
    {
        [DisplayInputField(nameof(AnswerTitle))] public string AnswerTitle { get; set; }
        [DisplayInputField(nameof(AnswerText))] public string AnswerText { get; set; }
    }

    // Whether the chosen answer is checked against a correct one
    [PropertyGroupTitle("Answer Check", "AnswerCheckType")]
    public interface IAnswerCheckType : IPropertyGroup
    {
    }

    /// <summary>
    /// Carries no settings; picking it is the whole choice.
    /// </summary>
    [PropertyChoiceTitle("No Answer Check", "NoAnswerCheck", StandardChoiceRendering)]
    public class NoAnswerCheckType : CommonPropertyGroup, IAnswerCheckType
    {
    }

    // The answer whose title is CorrectAnswerTitle is correct
    [PropertyChoiceTitle("Check Correct Answer", "CorrectAnswerCheck", StandardChoiceRendering)]
    [StringFieldDisplay(nameof(CorrectAnswerTitle), "Correct Answer Title", "")]
    public class CorrectAnswerCheckType : CommonPropertyGroup, IAnswerCheckType
    {
        [DisplayInputField(nameof(CorrectAnswerTitle))] public string CorrectAnswerTitle { get; set; }
    }
}
