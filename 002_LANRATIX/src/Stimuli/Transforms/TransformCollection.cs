using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    // The transforms applied to a stimulus collection. The audio processing of the PART engine is not part of this
    // program: a transform here holds only its place in the list.
    [PropertyGroupTitle("Transforms")]
    public class TransformCollection : CommonPropertyGroup
    {
        [PropertyGroupList("Transforms", removable: true)]
        [AppendAddition(typeof(LevelRegulatorTransform))]
        public List<TransformBase> Transforms { get; set; }
    }

    public abstract class TransformBase : CommonPropertyGroup
    {
    }

    // Sets the presentation level of the stimuli (the battery adds one to an assessment that has none)
    [PropertyChoiceTitle("Level Regulation", "LevelRegulator")]
    public class LevelRegulatorTransform : TransformBase
    {
    }
}
