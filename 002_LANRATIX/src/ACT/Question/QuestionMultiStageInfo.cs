using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace ACT.Question
{
    // Several questions sharing one set of answers: asked one after another, or as a grid (a row per question, a column
    // per answer) when GridLayout is set and the screen is wide. The questions and the chosen answers are written to
    // script variables.
    [PropertyChoiceTitle("Question: Multiple", "QuestionMulti")]
    [PropertyChoiceInfo("Asks several questions that share a set of answers")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Questionnaire")]
    [BoolDisplay(nameof(GridLayout), "Grid Layout", false)]
    [MultiLineStringFieldDisplay(nameof(GridInstructions), "Grid Instructions", "")]
    [StringFieldDisplay(nameof(QuestionsVariable), "Questions Variable", "")]
    [StringFieldDisplay(nameof(AnswersVariable), "Answers Variable", "")]
    public class QuestionMultiStageInfo : QuestionBaseStageInfo
    {
        [DisplayInputField(nameof(GridLayout))] public bool GridLayout { get; set; }
        [DisplayInputField(nameof(GridInstructions))] public string GridInstructions { get; set; }

        // The questions and the answers, in their order
        [PropertyGroupList("Questions and Answers", removable: true)]
        [AppendAddition(typeof(MultiQuestionStageElement), typeof(MultiAnswerStageElement))]
        public List<CommonPropertyGroup> QuestionsAndAnswers { get; set; }

        [OutputField(nameof(QuestionsVariable))] public List<string> QuestionsVariable { get; set; }
        [DisplayOutputFieldKey(nameof(QuestionsVariable))] public string QuestionsVariableKey { get; set; }

        [OutputField(nameof(AnswersVariable))] public List<string> AnswersVariable { get; set; }
        [DisplayOutputFieldKey(nameof(AnswersVariable))] public string AnswersVariableKey { get; set; }

        public override string DisplayStageTypeText => "Questionnaire";
    }

    [PropertyChoiceTitle("Question", "Question")]
    [StringFieldDisplay(nameof(QuestionTitle), "Question Title", "")]
    [MultiLineStringFieldDisplay(nameof(QuestionText), "Question Text", "")]
    public class MultiQuestionStageElement : CommonPropertyGroup
    {
        [DisplayInputField(nameof(QuestionTitle))] public string QuestionTitle { get; set; }
        [DisplayInputField(nameof(QuestionText))] public string QuestionText { get; set; }
    }

    [PropertyChoiceTitle("Answer", "Answer")]
    [StringFieldDisplay(nameof(AnswerTitle), "Answer Title", "")]
    [MultiLineStringFieldDisplay(nameof(AnswerText), "Answer Text", "")]
    public class MultiAnswerStageElement : CommonPropertyGroup
    {
        [DisplayInputField(nameof(AnswerTitle))] public string AnswerTitle { get; set; }
        [DisplayInputField(nameof(AnswerText))] public string AnswerText { get; set; }
    }
}
