/*
 * Holds the sprite that a stimulus item view assigns to its image when presented.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Audio;
using RALNOFEN.Mono;
using TaskPattern;

namespace EFMatCancellation
{
	public class EFMatCancellationStimulusItemViewConfig : ITaskViewConfig
	{
		public Sprite sprite;
	}
}
