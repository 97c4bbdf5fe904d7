using System.Collections.Generic;
using EFMatComparison;

namespace EFMatStroop
{
    public class EFMatStroopItemConfig : EFMatComparisonItemConfig
    {
        // The image slots the animals or dots are drawn in
        public HashSet<int> RandomImageLocations;
    }
}
