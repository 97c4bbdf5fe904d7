/*
 * Scene component holding the container Transform that the task view switches on.
 */
using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusTaskViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
	{
		public Transform container;
		
	}
}
