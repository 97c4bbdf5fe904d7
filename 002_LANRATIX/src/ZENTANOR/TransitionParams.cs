/*
 * Settable duration, delay and ease of a transition, implementing ITransitionParams.
 */
namespace ZENTANOR
{
	public class TransitionParams : ITransitionParams
	{
		public float duration { get; set; }
		public float delay { get; set; }
		public TransitionEasing.Ease ease { get; set; }
	}
}
