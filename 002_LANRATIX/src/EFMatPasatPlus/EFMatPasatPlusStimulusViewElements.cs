/*
 * Scene component whose container Transform the stimulus view activates on presenting.
 */
using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusStimulusViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
	{
		public Transform container;
	}
}
