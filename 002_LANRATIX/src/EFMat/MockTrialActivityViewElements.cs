/*
 * Adds scene elements for the info panel and the optional bubble view.
 */
namespace EFMat{
    public class MockTrialActivityViewElements : EFMatTroActivityViewElements{
        public EFMatInfoViewElements infoViewElements;
		public EFMatBubbleInfoViewElements bubbleInfoViewElements;
	}
}
