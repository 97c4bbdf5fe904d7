/*
 * Declares an empty magnitude tutorial view type with no members.
 */
namespace EFMatMagnitude {
	public class EFMatMagnitudeMockTrialTutorialView {
	}
}
