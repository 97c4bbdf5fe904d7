/*
 * Elements type for the tutorial view; the container it shows comes from the base type.
 */
using EFMat;

namespace EFMatPasat
{
    public class EFMatPasatTutorialViewElements : EFMatTutorialViewElements
    {
    }
}
