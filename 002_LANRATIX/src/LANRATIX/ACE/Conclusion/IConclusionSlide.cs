using UnityEngine;

namespace LANRATIX.ACE.Conclusion
{
    /// <summary>
    /// Presenting the results and settings of the session.
    /// </summary>
    public interface IConclusionSlide
    {
        /// <summary>
        /// The slide supplies its own next button, which reads either Next or Done.
        /// </summary>
        void Open();
        void Close();

        bool IsEmpty();
        /// <summary>
        /// button can be next or Done
        /// </summary>
        UIButton GetNextBtn();
    }
}
