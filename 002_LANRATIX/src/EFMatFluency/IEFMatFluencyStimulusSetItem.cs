/*
 * Declares no members, so it places no requirement on implementing types.
 */
namespace EFMatFluency
{
  public interface IEFMatFluencyStimulusSetItem
  {
  }
}
