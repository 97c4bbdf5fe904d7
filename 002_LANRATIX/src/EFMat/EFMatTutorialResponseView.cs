using TaskPattern;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace EFMat{
	/*
		EFMatTutorialResponseView.
	 */
	public class EFMatTutorialResponseView : GeneralTaskResponseView {

	}
}
