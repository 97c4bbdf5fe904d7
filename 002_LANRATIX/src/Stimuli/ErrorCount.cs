namespace Stimuli
{
    // Durations (in seconds) of the error breaks that the battery runner shows, one per kind of error;
    // MenuManager gives its own error breaks the same 6 seconds
    public static class ErrorCount
    {
        public const int DECISION_TRACKER = 6;
        public const int NO_ASSESSMENT = 6;
        public const int MISSING_MODULE = 6;
    }
}
