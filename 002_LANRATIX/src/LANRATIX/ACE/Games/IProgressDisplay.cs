namespace LANRATIX.ACE.Games
{
    public interface IProgressDisplay
    {
        /// <summary>
        /// Progress is settable, and this interface does not fix its range.
        /// </summary>
        float Progress { get; set; }

        /// <summary>
        /// Change visibility status
        /// </summary>
        void SetActive(bool isActive);
    }
}
