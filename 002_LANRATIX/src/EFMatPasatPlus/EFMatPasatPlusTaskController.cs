/*
 * Task controller that inherits all behaviour from the general task controller unchanged.
 */
using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusTaskController : TaskPattern.GeneralTaskController
	{
	}
}
