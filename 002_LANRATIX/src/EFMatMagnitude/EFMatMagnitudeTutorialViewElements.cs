/*
 * Tutorial element set that adds the stimulus elements for the magnitude tutorial.
 */
using EFMat;
using EFMatComparison;
using UnityEngine;

namespace EFMatMagnitude
{
	public class EFMatMagnitudeTutorialViewElements : EFMat.EFMatTutorialViewElements
	{
		public EFMatMagnitudeStimulusViewElements stimulusViewElements;
	}
}
