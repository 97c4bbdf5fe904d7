/*
 * Scene references for the stimulus view: its container and the equation subview's elements.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatPasat
{
	public class EFMatPasatStimulusViewElements : MonoBehaviour, ITaskViewElements
	{
        public Transform container;
        public EFMatPasatStimulusEquationViewElements equationViewElements;
	}
}
