/*
 * Holds a task's result flags: completedOk starts as true and failedPractice as false.
 */
using UnityEngine;

using TaskPattern;


namespace EFMat
{
	public class EFMatTaskOutput : ITaskOutput
	{
		public bool completedOk = true;
		public bool failedPractice = false;
	}
}
