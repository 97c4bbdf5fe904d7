/*
 * Scene references for the cancellation view: the container it shows, the block timer, and the
 * stimulus and response view elements.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatCancellation
{
	public class EFMatCancellationTaskViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container;
		public AssessmentTimer timer;
		public EFMatCancellationStimulusViewElements stimulusViewElements;
		public EFMatCancellationResponseViewElements responseViewElements;
	}
}
