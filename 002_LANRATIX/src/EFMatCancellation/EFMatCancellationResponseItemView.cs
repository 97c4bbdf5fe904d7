/*
 * Shows one response item. Presenting it only switches its container on. The typed Elements and
 * Config accessors use as-casts, so a mismatched type gives null instead of throwing.
 */
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCancellation
{
	public class EFMatCancellationResponseItemView : GeneralTaskView
	{
		EFMatCancellationResponseItemViewElements _elements
		{
			get
			{
				return Elements as EFMatCancellationResponseItemViewElements;
			}
		}
		EFMatCancellationResponseItemViewConfig _config
		{
			get
			{
				return Config as EFMatCancellationResponseItemViewConfig;
			}
		}

		#region GeneralTaskView
		override protected bool DoPresent()
		{
			_elements.container.gameObject.SetActive(true);
			return false;
		}
		#endregion
	}
}
