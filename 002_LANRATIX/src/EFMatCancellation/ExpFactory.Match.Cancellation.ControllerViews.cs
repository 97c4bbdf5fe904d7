/*
 * Holds the cancellation controller's config, which pairs view elements with task settings, and a
 * controller view that reads its elements as the cancellation element type.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.Assertions;

using DG.Tweening;

namespace EFMatCancellation {
	public class EFMatCancellationTaskControllerConfig : ITaskControllerConfig
	{
		public EFMatCancellationTaskControllerViewElements viewElements;
		public EFMatCancellationTaskConfig taskConfig;
	}

	public class EFMatCancellationTaskControllerView : GeneralTaskView
	{
		private EFMatCancellationTaskControllerViewElements _elements
		{
			get { return Elements as EFMatCancellationTaskControllerViewElements; }
		}
	}
}
