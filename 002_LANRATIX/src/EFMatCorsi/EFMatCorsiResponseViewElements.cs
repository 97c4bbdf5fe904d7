/*
 * Holds the response screen's references. Each frame it records the time of the latest primary
 * mouse press, which the view subtracts from click times when logging taps.
 */
using System.Collections.Generic;
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EFMatCorsi {
public class EFMatCorsiResponseViewElements : GeneralTaskResponseViewElements {
	public List<EFMatCorsiResponseItemViewElements> items;
	public Button btnClear;
	public Button btnDone;
	public TMP_Text title;
	public double btnDownTime;
	
	private void Update () {
		if (Input.GetMouseButtonDown(0)) {
			btnDownTime = Epoch.Time;
		}
	}

	public double GetBtnDownTime()
	{
		return btnDownTime;
	}
}

}
