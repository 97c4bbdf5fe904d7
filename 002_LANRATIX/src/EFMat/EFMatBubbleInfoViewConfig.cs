/*
 * Bubble-specific view config that adds no fields to the base info config.
 */
namespace EFMat {
	public class EFMatBubbleInfoViewConfig : EFMatInfoViewConfig {
	}
}
