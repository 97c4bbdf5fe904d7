/*
 * Elements type for the task tutorial view that adds nothing to its base.
 */
using UnityEngine;
using EFMat;

namespace EFMatPasat
{
	public class EFMatPasatTaskTutorialViewElements
	: EFMatTaskTutorialViewElements
	{
	}
}
