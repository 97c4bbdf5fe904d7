using TaskPattern;

namespace EFMatCancellation
{
	// The view of one block: it holds the block timer, which the task starts before the first row and checks between rows.
	public class EFMatCancellationTaskView : GeneralTaskView
	{
		private EFMatCancellationTaskViewElements _elements => Elements as EFMatCancellationTaskViewElements;
		private EFMatCancellationTaskViewConfig _config => Config as EFMatCancellationTaskViewConfig;

		protected override bool DoPresent()
		{
			_elements.container.gameObject.SetActive(true);
			return false;
		}

		// The timer is shared by the blocks: a block that ends stops it, so the next block starts its own
		protected override bool DoDismiss()
		{
			KillTimer();
			return false;
		}

		public void StartTimer()
		{
			_elements.timer.gameObject.SetActive(true);
			_elements.timer.StartTimer(GetTimerDuration(), null);
		}

		public bool TimerHasBeenStarted()
		{
			return _elements.timer.HasBeenStarted;
		}

		public float GetTimerDuration()
		{
			return _config != null && _config.usingTimer ? _config.timerDuration : 0f;
		}

		public bool TimerAlreadyRunning()
		{
			return _elements.timer.GetRemainingTime() > 0;
		}

		public void KillTimer()
		{
			_elements.timer.KillTimer();
			_elements.timer.gameObject.SetActive(false);
		}
	}
}
