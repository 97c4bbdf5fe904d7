/*
 * Empty controller configuration type implementing the task pattern interface.
 */
using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusTaskControllerConfig : TaskPattern.ITaskControllerConfig
	{
	}
}
