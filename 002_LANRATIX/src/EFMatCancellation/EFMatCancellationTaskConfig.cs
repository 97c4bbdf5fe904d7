/*
 * Collects every task-level setting: dataset and data source, stimulus set and types, instruction
 * phase switches per stimulus type, block sizes, the remedial error threshold, score and feedback
 * flags, and timing and logging metadata. The LoggingMeta property reads and writes the public
 * loggingMeta field, so both names share one value.
 */
using UnityEngine;
using RALNOFEN.Audio;
using RALNOFEN.Mono;
using TaskPattern;
using EFMatCancellation;
using EFMat;

namespace EFMatCancellation
{
	public class EFMatCancellationTaskConfig : ITaskConfig, ITaskTimingConfigSource, IEFMatHasLoggingMeta
	{
		public bool taskOnly;
		public EFMatLoggingMeta loggingMeta;
		public EFMatLoggingMeta LoggingMeta { get { return loggingMeta; } set { loggingMeta = value; } }

		public EFMatCancellationDataSource dataSource;
		public EFMatCancellationDataset dataset;
		
		#region TimingConfig
		/// <summary>
		/// The task casts this to EFMatCancellationTimingConfig to read itiTime.
		/// </summary>
		public ITaskTimingConfig TimingConfig
		{
			get; set;
		}
		#endregion

		#region ShowInstructions

		/// <summary>
		/// All twelve phase switches default to true.
		/// </summary>
		public bool enableDogTutorial = true;
		public bool enableDogPractice = true;
		public bool enableDogRemedial = true;
		public bool enableDogAssessment = true;

		public bool enableCatTutorial = true;
		public bool enableCatPractice = true;
		public bool enableCatRemedial = true;
		public bool enableCatAssessment = true;

		public bool enableMixedTutorial = true;
		public bool enableMixedPractice = true;
		public bool enableMixedRemedial = true;
		public bool enableMixedAssessment = true;
		#endregion

		public EFMatCancellationTaskConfig.StimSetType stimSetType;
		public EFMatCancellationTaskConfig.StimType stimType;
		public bool EnableInstructions;

		public EFMatCancellationStimulusSet stimulusSet;

		/// <summary>
		/// With default numbering, Dogs is 0 and MAX is 3, which equals the count of members before
		/// it; StimSetType follows the same pattern.
		/// </summary>
		public enum StimType {
			Dogs,
			Cats,
			DogsAndCats,
			MAX
		}

		public enum StimSetType {
			DogsAndCats,
			CatsOnly,
			CatsLetters,
			MAX
		}

		#region Settings
		public bool ShowScore;
		#endregion

		#region TrialSequences
		public int PracticeBlockAmount;
        public int SingleBlockAmount;
        public int MixedBlockAmount;
        public int NumberOfSetsPerBlock;
        public int practiceErrorsForRemedial;

		public bool showFeedback;
		#endregion // Trial Sequences

	}
}
