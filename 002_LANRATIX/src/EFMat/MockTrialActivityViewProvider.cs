/*
 * Declares a provider type with no members.
 */
namespace EFMat{
	public class MockTrialActivityViewProvider {
	}
}
