/*
 * Immutable value naming which cue type a trial shows, with shared static instances for each of
 * the three types.
 */
namespace LANRATIX.ACE.Games.TNT.Discrimination
{
    public struct TrialDef
    {
        public readonly TestType testType;

        public static TrialDef TargetTrial = new TrialDef(TestType.Target);
        public static TrialDef HCLTrial = new TrialDef(TestType.HCL);
        public static TrialDef LCLTrial = new TrialDef(TestType.LCL);

        public TrialDef(TestType testType)
        {
            this.testType = testType;
        }
    }
}
