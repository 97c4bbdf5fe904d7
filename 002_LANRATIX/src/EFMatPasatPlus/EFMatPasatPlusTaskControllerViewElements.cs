/*
 * Scene component for controller view elements that declares no fields.
 */
using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusTaskControllerViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
	{
	}
}
