using EFSharp;
using EFMat;
using EFMatCongruency;
using TaskPattern;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// Summary logger for the EFMat Corsi distractor.
	/// </summary>
	public class EFMatCorsiDistractorSummaryLogger : EFMatSummaryLogger
	{
	}
}
