namespace LANRATIX.ACE.Games.SAAT.Match
{
    /// <summary>
    /// trial generation definition,
    /// </summary>
    public struct TrialDef
    {
        /// <summary>
        /// The default is false, so a trial definition that was never set is a non-target trial.
        /// </summary>
        public bool isTarget;
    }
}
