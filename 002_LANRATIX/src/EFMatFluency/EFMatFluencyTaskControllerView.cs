using UnityEngine;
using TaskPattern;
using EFMat;

namespace EFMatFluency
{
	public class EFMatFluencyTaskControllerView : GeneralTaskView
	{
        /// <summary>
        /// Gives typed access to the view elements by casting Elements; the result is null for any
        /// other type.
        /// </summary>
        private EFMatFluencyTaskControllerViewElements _elements 	{ get{ return Elements as EFMatFluencyTaskControllerViewElements; } }
	}
}
