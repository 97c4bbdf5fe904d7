namespace EFMat{
/*
    EFMatInfoViewConfig holds the configuration for the main info view.
 */
    public class EFMatInfoViewConfig : TaskPattern.ITaskViewConfig{
        public string title;
        public string body;
        public string tip;
        public string buttonLabel;
        public bool autoContinueAfterDelay;
        /// <summary>
        /// Delay in seconds before auto-continue. It is read only when autoContinueAfterDelay is
        /// true.
        /// </summary>
        public float autoContinueDelayDuration = 2f;
    }
}
