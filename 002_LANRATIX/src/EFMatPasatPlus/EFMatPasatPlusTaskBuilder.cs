/*
 * Builder that adds nothing to the general task builder it inherits.
 */
using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusTaskBuilder : TaskPattern.GeneralTaskBuilder
	{
	}
}
