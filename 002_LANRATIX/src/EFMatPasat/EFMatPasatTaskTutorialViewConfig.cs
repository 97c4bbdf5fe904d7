/*
 * Empty config type that fills the task tutorial view's config slot.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatPasat
{
	public class EFMatPasatTaskTutorialViewConfig
	: ITaskViewConfig
	{
	}
}
