namespace RALNOFEN.Study
{
    public enum ProtocolStatus
    {
        // No protocol set is loaded, or it cannot be found or read
        Uninitialized = 0,
        // The session and element are ready (or the element was started)
        Success,
        // The protocol has no session with this number: the user has finished the study
        Incomplete,
        // The current session has no element left to run
        NoSessionsRemaining,
        // The element number is past the end of the current session
        ElementExceedsSessionLimit,
        // The protocol key is not in the set, or the set does not hold together
        InvalidProtocol
    }
}
