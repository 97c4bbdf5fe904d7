namespace LANRATIX.ACE.UI
{
    /// <summary>
    /// Component that can be part of a FrameSequence. FrameSequence will
    /// check all the enabled Components in its child collection that implement this
    /// interface and manage the buttons according to their options (waits)
    /// </summary>
    public interface ISequenceFrame
    {
        /// <summary>
        /// Should the next button be visible
        /// </summary>
        bool ShowNextButton { get; }

        /// <summary>
        /// Should the back button be visible
        /// </summary>
        bool ShowBackButton { get; }

        /// <summary>
        /// Time to wait before enabling the next button (if it should be shown at all)
        /// </summary>
        float NextButtonWait { get; }

        /// <summary>
        /// Lifecycle method; called when thee frame sequence enters this step
        /// </summary>
        void EnterOnSequence(int frameIndex);
    }
}
