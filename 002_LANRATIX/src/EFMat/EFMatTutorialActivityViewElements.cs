/*
 * Elements type for the tutorial view, adding nothing to the shared activity elements.
 */
namespace EFMat{
    public class EFMatTutorialActivityViewElements : EFMatTroActivityViewElements{
	}
}
