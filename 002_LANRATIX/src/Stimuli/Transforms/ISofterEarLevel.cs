/*
 * Returns the softer ear's level for a given target level.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    [PropertyGroupTitle("Softer Ear Level", "")]
    public interface ISofterEarLevel : IPropertyGroup
    {
        double GetLevel(double targetLevel);
    }
}
