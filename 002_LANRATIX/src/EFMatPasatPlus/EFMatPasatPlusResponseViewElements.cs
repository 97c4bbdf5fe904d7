/*
 * Scene component holding a container Transform for the response area.
 */
using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusResponseViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
	{
		public Transform container;
	}
}
