using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.UI;
using RALNOFEN.UI.Panels;
using System.Threading.Tasks;
using UnityEngine;

namespace Stimuli
{
    /// <summary>
    /// An interface used to inform the button to skip this task.
    /// </summary>
    [PropertyGroupTitle("Show Skip Button", "SkipButtonType")]
    [PropertyGroupInfo("Can this task be skipped, if so displays a skip button in the instructions")]
    public interface ISkipButtonType : IPropertyGroup
    {
        bool ShowSkipButton { get; }

        /// <summary>
        /// By default a skip press is ignored. Only AllowSkipType overrides this to record it.
        /// </summary>
        public void SetSkipPressed(bool pressed) { }
    }

    [PropertyChoiceTitle("Cant Skip", "NoAnswerCheck")]
    public class DontSkipType : CommonPropertyGroup, ISkipButtonType
    {
        /// <summary>
        /// The skip button is hidden, and the inherited SetSkipPressed does nothing.
        /// </summary>
        public bool ShowSkipButton => false;
    }

    [PropertyChoiceTitle("Can Skip", "RunTask")]
    [StringFieldDisplay("RunTask", label: "Ran Task Variable", defaultValue: "")]
    public class AllowSkipType : CommonPropertyGroup, ISkipButtonType
    {
        public bool ShowSkipButton => true;

        public void SetSkipPressed(bool pressed)
        {
            // The value is inverted: pressing skip sets RunTask to false, and un-pressing sets it
            // back to true.
            RunTask = !pressed;
        }

        [OutputField("RunTask")]
        /// <summary>
        /// If we should run this task, skipping will update this value.
        /// </summary>
        public bool RunTask { get; set; }

        [DisplayOutputFieldKey("RunTask")]
        public string RunTaskKey { get; set; }
    }
}
