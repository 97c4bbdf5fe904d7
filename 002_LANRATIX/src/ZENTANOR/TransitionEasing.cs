namespace ZENTANOR
{
	public static class TransitionEasing
	{
		// The easing curves, named as DOTween names them
		public enum Ease
		{
			Linear,
			InSine, OutSine, InOutSine,
			InQuad, OutQuad, InOutQuad,
			InCubic, OutCubic, InOutCubic,
			InQuart, OutQuart, InOutQuart,
			InQuint, OutQuint, InOutQuint,
			InExpo, OutExpo, InOutExpo,
			InCirc, OutCirc, InOutCirc,
		}
	}
}
