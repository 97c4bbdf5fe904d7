/*
 * Search node for trial generation that holds one cue type and turns it into a TrialDef of that
 * same type.
 */
namespace LANRATIX.ACE.Games.TNT.Discrimination
{
    public class TNTNode : BaseNode<TNTNode, TrialDef>
    {
        public TestType TestType;
        
        public TNTNode(){}
        
        public TNTNode(TestType testType)
        {
            this.TestType = testType;
        }
        
        public override TrialDef TransformNodeToTrialDef()
        {
            return new TrialDef(TestType);
        }
    }
}
