/*
 * Carries the per-trial settings for the response view: timing, the dataset row whose items are
 * looked up by button index, and the feedback switch.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Audio;
using RALNOFEN.Mono;
using RALNOFEN.Mono.Animation;
using RALNOFEN.Utility;
using TaskPattern;

using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace EFMatCancellation
{
	public class EFMatCancellationResponseViewConfig : ITaskViewConfig 
	{
		public EFMatCancellationTimingConfig timingConfig;
		public EFMatCancellationDatasetRow trial;
        public bool showFeedback;
	}
}
