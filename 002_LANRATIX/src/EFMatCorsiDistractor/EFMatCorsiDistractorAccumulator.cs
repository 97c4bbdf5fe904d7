using UnityEngine;

using EFMat;
using TaskPattern;
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// Task accumulator.
	/// </summary>
	public class EFMatCorsiDistractorAccumulator : EFMatAccumulator
	{
		public EFMatCorsiDistractorAccumulator()
		{
		}
	}

	/// <summary>
	/// Task accumulator output.
	/// </summary>
	public class EFMatCorsiDistractorAccumulatorOutput : EFMatAccumulatorOutput
	{

	}
}
