/*
 * Scene references for the stimulus: the root container, the target number's elements, and the
 * number line's elements, whose labels and container the stimulus view sets.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineStimulusViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container;
		public EFMatNumberLineStimulusItemViewElements itemViewElements;
		public EFMatNumberLineViewElements numberLineViewElements;
	}
}
