/*
 * Walks targets through callbacks. PresentTargets stores the done action, resets the target index,
 * creates the timing object on first use and asks for the next view index. A negative index
 * finishes the walk: the stored action is invoked once and then cleared, so a later finish does
 * nothing. PresentTargetDone advances the index and repeats the lookup.
 */
using System;
using System.Collections.Generic;

namespace EFMatCancellation
{
	
	public class EFMatCancellationRowPresenter
	{
		public EFMatCancellationStimulusViewConfig Config
		{
			get; set;
		}
		public List<EFMatCancellationStimulusItemView> Subviews
		{
			get; set;
		}

		Action _done;
		int _currTargetIndex;
		EFMatCancellationStimulusItemTiming _timing;
		#region  - Targets
		public void PresentTargets(Action done)
		{
			_done = done;
			_currTargetIndex = 0;
			SetTiming();
			ShowNextTarget();
		}
		void SetTiming()
		{
			if(_timing == null)
			{
				_timing = new EFMatCancellationStimulusItemTiming();
			}
		}
		void PresentTargetsDone()
		{
			_done?.Invoke();
			_done = null;
		}
		void ShowNextTarget()
		{
			int nextViewIndex = NextViewIndex();
			if(nextViewIndex < 0)
			{
				PresentTargetsDone();
				return;
			}
			PresentTarget(nextViewIndex);
		}
		void PresentTarget(int viewIndex)
		{
		}
		void PresentTargetDone()
		{
			_currTargetIndex++;
			ShowNextTarget();
		}
		int NextViewIndex()
		{
			int viewIndex = -1;
			for (int i = 0; i < Config.rowConfig.itemConfigs.Count; i++)
			{
			}
			return viewIndex;
		}
		#endregion
	}
}
