/*
 * Bubble-specific view elements that add no fields to the base info elements.
 */
namespace EFMat {
	public class EFMatBubbleInfoViewElements : EFMatInfoViewElements {
	}
}
