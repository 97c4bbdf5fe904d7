/*
 * Chooses whether a task may be skipped. DontSkipType reports no button and relies on the
 * interface's empty SetSkipPressed. AllowSkipType reports a button and records, as the output
 * field RunTask, whether the skip went unused.
 */
using RALNOFEN.Parameters;

namespace ACT.TrailMaking
{
    [PropertyGroupTitle("Show Skip Button", "SkipButtonType")]
    [PropertyGroupInfo("Can this task be skipped, if so displays a skip button in the instructions")]
    public interface ISkipButtonType : IPropertyGroup
    {
        bool ShowSkipButton { get; }
        /// <summary>
        /// Because this is a default interface member, it is callable on DontSkipType only through
        /// an ISkipButtonType reference.
        /// </summary>
        void SetSkipPressed(bool pressed) { }   //Default to nothing
    }

    [PropertyChoiceTitle("Cant Skip", "NoAnswerCheck", StandardChoiceRendering)]
    public class DontSkipType : CommonPropertyGroup, ISkipButtonType
    {
        public bool ShowSkipButton => false;
    }

    [PropertyChoiceTitle("Can Skip", nameof(RunTask), StandardChoiceRendering)]
    [StringFieldDisplay(nameof(RunTask), "Ran Task Variable", "")]
    public class AllowSkipType : CommonPropertyGroup, ISkipButtonType
    {
        public bool ShowSkipButton => true;

        public void SetSkipPressed(bool pressed)
        {
            // Inversion: SetSkipPressed(true) leaves RunTask false, and SetSkipPressed(false)
            // leaves it true.
            RunTask = !pressed;
        }

        [OutputField(nameof(RunTask))] public bool RunTask { get; set; }
        [DisplayOutputFieldKey(nameof(RunTask))] public string RunTaskKey { get; set; }
    }
}
