using UnityEngine;

namespace ZENTANOR
{
	// Transition parameters set on a scene object; elements on the same object use them
	public class MonoTransitionParams : MonoBehaviour, ITransitionParams
	{
		public float duration;
		public float delay;
		public TransitionEasing.Ease ease;

		float ITransitionParams.duration { get { return duration; } set { duration = value; } }
		float ITransitionParams.delay { get { return delay; } set { delay = value; } }
		TransitionEasing.Ease ITransitionParams.ease { get { return ease; } set { ease = value; } }
	}
}
