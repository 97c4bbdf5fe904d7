/*
 * Per-trial settings for the stimulus view: the sprite set, the row whose item configs pick
 * sprites by image index, and the timing.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Audio;
using RALNOFEN.Mono;
using TaskPattern;

namespace EFMatCancellation
{
	public class EFMatCancellationStimulusViewConfig : ITaskViewConfig
	{
		public EFMatCancellationStimulusSet stimulusSet;
		public EFMatCancellationDataSetRowConfig rowConfig;
		public EFMatCancellationTimingConfig timingConfig;
	}
}
