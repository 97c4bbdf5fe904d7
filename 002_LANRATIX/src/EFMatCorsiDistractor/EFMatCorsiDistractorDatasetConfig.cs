/*
 * Sets how many of each image set and target side the distractor bags receive.
 */
using TaskPattern;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// Dataset configuration.
	/// </summary>
	public class EFMatCorsiDistractorDatasetConfig
	{
		public int StimABalance = 3;
		public int StimBBalance = 3;
		public int LeftBalance = 3;
		public int RightBalance = 3;
	}
}
