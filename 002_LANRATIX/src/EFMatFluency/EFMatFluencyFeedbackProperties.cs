using RALNOFEN.Extensions;
using UnityEngine;
using TaskPattern;

namespace EFMatFluency
{
	/// <summary>
	/// Data for trial feedback. The fields below describe one response, and timingConfig carries
	/// the timing settings used with it.
	/// </summary>
	public class EFMatFluencyFeedbackProperties : ITaskTrialFeedbackProperties
	{
        public EFMatFluencyTimingConfig timingConfig;
        public float                    duration;

        /// <summary>
        /// was the response correct
        /// </summary>
        public bool                     isCorrect;

        /// <summary>
        /// correct answer
        /// </summary>
        public int                      correctSum;

        /// <summary>
        /// response answer
        /// </summary>
        public int                      selectedSum;

        /// <summary>
        /// skip response feedback
        /// </summary>
        public bool                     skipFeedback;
    }
}
