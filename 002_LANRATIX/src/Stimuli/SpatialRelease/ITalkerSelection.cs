/*
 * Property group giving one talker, the full talker list, and the talker language.
 */
using RALNOFEN.Parameters;
using System.Collections.Generic;

namespace Stimuli.SpatialRelease
{
    [PropertyGroupTitle("Talker Selection", "")]
    public interface ITalkerSelection : IPropertyGroup
    {
        Talker GetTalker();

        List<Talker> GetTalkers();

        TalkerLanguage GetTalkerLanguage();
    }
}
