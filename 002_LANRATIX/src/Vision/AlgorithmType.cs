namespace Vision
{
    public enum AlgorithmType
    {
        //Don't use, used to verify that algorithm has been given a real value
        Unspecified,

        SimpleLinearStaircase,
        LayeredLinearStaircase,
        LogStaircase,
        /// <summary>
        /// MAX is 4; Unspecified is 0, so a default value means the algorithm is unset.
        /// </summary>
        MAX
    }
}
