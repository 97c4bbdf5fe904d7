/*
 * Duration, delay and easing that describe one transition.
 */
namespace ZENTANOR
{
	public interface ITransitionParams
	{
		float duration { get; set; }
		float delay { get; set; }
		TransitionEasing.Ease ease { get; set; }
	}
}
