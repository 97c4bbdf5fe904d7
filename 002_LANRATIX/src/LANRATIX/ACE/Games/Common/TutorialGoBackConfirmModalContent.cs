/*
 * Declares no members of its own, so all its behaviour comes from BaseComponent.
 */
using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.Games.Common
{
  public class TutorialGoBackConfirmModalContent : BaseComponent
  {

  }
}
