/*
 * Turns dataset trials into item configs for the distractor display. UpdateConfiguration works out
 * whether the previous trial was correct, draws the next trial from the configured
 * EFMatCorsiDistractorDataset, and then rebuilds StimConfig and the two response configs from that
 * trial. CreateConfigs does nothing, so the configs exist only after the first
 * UpdateConfiguration.
 */
using TaskPattern;
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// The EFMatCorsiDistractor item configurator. Sets configurations for the stimulus display
	/// </summary>
	public class EFMatCorsiDistractorItemConfigurator : EFMatCongruencyItemConfigurator
	{
		public EFMatCongruencyItemConfig StimConfig { get; protected set; }

		// ignored for EFMatCorsiDistractor:
		public EFMatCongruencyItemConfig ResponseAConfig { get; protected set; }
		public EFMatCongruencyItemConfig ResponseBConfig { get; protected set; }

		protected override void CreateConfigs()
		{

		}

		public virtual void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
		{
			// Stays true when the params are not GeneralTaskItemConfiguratorParams or carry no
			// trial result.
			bool previousTrialCorrect = true;
			GeneralTaskItemConfiguratorParams arg = configuratorParams as GeneralTaskItemConfiguratorParams;
			if (arg?.trialResult != null)
			{
				previousTrialCorrect = (arg.trialResult as GeneralTaskTrialResult).isCorrect;
			}

			var nextTrial = NextTrial(previousTrialCorrect);

			SetStim(nextTrial);
			SetResponses(nextTrial);
		}

		protected EFMatCongruencyDatasetItem NextTrial(bool previousTrialCorrect)
		{
			// Config.dataset must be an EFMatCorsiDistractorDataset, which takes
			// previousTrialCorrect without using it.
			return (Config.dataset as EFMatCorsiDistractorDataset).NextTrial(previousTrialCorrect);
		}

		protected void SetStim(EFMatCongruencyDatasetItem nextTrial)
		{
			StimConfig = CreateStimConfig(nextTrial);
		}

		private EFMatCongruencyItemConfig CreateStimConfig(EFMatCongruencyDatasetItem item)
		{
			// A null trial sets StimConfig to null.
			if (item == null)
			{
				return null;
			}

			bool useImagesA = (item.stimImage == EFMatCongruencyDatasetItem.StimImage.A) ? true : false;
			bool targetLeft = (item.stim == EFMatCongruencyDatasetItem.Stim.TargetLeft) ? true : false;
			int imagesIndex = (int)item.stimImage;

			return new EFMatCongruencyItemConfig
			{
				useImagesA = useImagesA,
				targetLeft = targetLeft,
				imagesIndex = imagesIndex,
			};
		}

		protected void SetResponses(EFMatCongruencyDatasetItem item)
		{
			// A null trial leaves both response configs as they were.
			if (item == null)
			{
				return;
			}

			bool useImagesA = (item.stimImage == EFMatCongruencyDatasetItem.StimImage.A) ? true : false;
			bool targetLeft = (item.stim == EFMatCongruencyDatasetItem.Stim.TargetLeft) ? true : false;
			int imagesIndex = (int)item.stimImage;

			// correct response for congruent flanker task will always be to the target left vs target right stimuli irrespective
			// of the flanking items
			ResponseAConfig = new EFMatCongruencyItemConfig
			{
				useImagesA = targetLeft ? useImagesA : !useImagesA,
				targetLeft = targetLeft,
				imagesIndex = imagesIndex,
			};

			// B mirrors A. A keeps the stimulus image choice when the target is left and flips it
			// when the target is right; B does the opposite. For image A with the target left, A
			// gets useImagesA true and B gets false; with the target right it is the reverse.
			ResponseBConfig = new EFMatCongruencyItemConfig
			{
				useImagesA = !targetLeft ? useImagesA : !useImagesA,
				targetLeft = targetLeft,
			};
		}

	}
}
