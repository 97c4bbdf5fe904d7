/*
 * Starts the engine's flow with a completion callback. When the engine finishes, End runs the
 * callback and clears it, so later End calls do nothing.
 */
using System;
using Stimuli;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MagnitudeComparisonController
{
	MagnitudeComparisonControllerConfig _config;
    private Action _controllerDone;
	
	public MagnitudeComparisonController(MagnitudeComparisonControllerConfig config) { _config = config; }

	public void Begin(Action controllerDone)
	{
        _controllerDone = controllerDone;
		_config.viewElements.tempTaskEngine.PARTStart(EngineDone);
	}

	void EngineDone()
	{
		End();
	}

	public void End()
	{
		if (_controllerDone != null) _controllerDone();
		_controllerDone = null;
	}
}
