/*
 * Adds two flags that choose which auxiliary image the info view shows, plus a string field.
 */
using EFMat;

namespace EFMatCancellation
{
    public class EFMatCancellationInfoViewConfig : EFMatInfoViewConfig
    {
        public bool isDog;
        public bool isCat;
        public string helpTest;
    }
}
