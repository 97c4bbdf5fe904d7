namespace LANRATIX.ACE.Games.TNT.Discrimination
{
    /// <summary>
    /// Explicit values fix each test's number; Target, at 0, is also the default.
    /// </summary>
    public enum TestType
    {
        /// <summary>
        /// Find the square
        /// </summary>
        Target = 0,

        /// <summary>
        /// High contrast low luminance (first test)
        /// </summary>
        HCL = 1,

        /// <summary>
        /// Low contrast low luminance (second test)
        /// </summary>
        LCL = 2
    }
}
