/*
 * Presents one response button item by switching its container on; its config type declares no
 * settings.
 */
using System.Diagnostics;
using TaskPattern;
using UnityEngine;
using Debug=DBG.Debug;

namespace EFMatCorsi {
public class EFMatCorsiResponseItemView : GeneralTaskView {
	private EFMatCorsiResponseItemViewElements _elements => Elements as EFMatCorsiResponseItemViewElements;
	private EFMatCorsiResponseItemViewConfig _config => Config as EFMatCorsiResponseItemViewConfig;

	protected override bool DoPresent() {
		_elements.container.gameObject.SetActive(true);
		return false;
	}
}

public class EFMatCorsiResponseItemViewConfig : ITaskViewConfig {
}
}
