/*
 * Settings read by EFMatFlankerDataSource to decide which trial sets to build and how many rounds
 * each stimulus gets.
 */
namespace EFMatFlanker
{
	public class EFMatFlankerDataSourceConfig : EFMatCongruency.EFMatCongruencyDataSourceConfig
	{
		public bool taskOnly;
		public int practiceRoundsPerStim;
		public int assessmentRoundsPerStim;
		public bool enableTutorial = true;
		public bool enablePractice = true;
		public bool enableRemedial = true;
	}
}
