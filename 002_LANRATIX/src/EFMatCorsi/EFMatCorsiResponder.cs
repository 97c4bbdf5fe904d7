/*
 * Produces the result of one response phase. The responder times out after the configured
 * selection time and then tells the response view to stop. When the view reports a response, the
 * responder gathers the view's taps, clear count, timing and action log into one output record.
 */
using System.Collections.Generic;
using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatCorsi {
public class EFMatCorsiResponder : GeneralTaskResponder {
	private EFMatCorsiResponderConfig _config => Config as EFMatCorsiResponderConfig;
	
	protected override bool CanTimeout() {
		return true;
	}
	
	/// <summary>
	/// Falls back to 15 seconds when Config is missing or of another type, because the cast then
	/// yields null.
	/// </summary>
	protected override float TimeoutDurationInSeconds() {
		if(_config == null) {
			return 15;
		}
		return _config.timingConfig.selectionTime;
	}
	
	protected override void OnTimeout() {
		(this.TaskView as EFMatCorsiResponseView).HandleTimeout();
	}
	
	/// <summary>
	/// Assumes the sender is the response view. The output holds the view's own list objects as its
	/// getters return them, so the output and the view share those lists.
	/// </summary>
	protected override ITaskResponderOutput ConstructOutput(ITaskView sender) {
		var view = sender as EFMatCorsiResponseView;
		var output = new EFMatCorsiResponderOutput {
			startTime = _startTime,
			elapsedTime = _elapsedTime,
			timedOut = _noResponseTimeout,
			responseTime = Epoch.Time,
			responseStart = view.DoneButtonDisplayTime(),
			tappedButtons = view.GetTappedButtons(),
			clearCount = view.TappedClearNum(),
			actionLog = view.GetActionLogList()
		};
		
		// A timeout appends an entry with code 9, the same code TappedDone logs. It has button
		// index -1, tap time -1 and the third field set to true, so the log still ends with a
		// closing entry.
		if(_noResponseTimeout) {
			output.actionLog.Add((9, -1, true, -1, Epoch.Time));
		}
		
		return output;
	}
	
}

public class EFMatCorsiResponderConfig : GeneralTaskResponderConfig {
	public EFMatCorsiTimingConfig timingConfig;
}

public class EFMatCorsiResponderOutput : GeneralTaskResponderOutput {
	public bool timedOut;
	public int clearCount;
	public double responseTime;
	public double responseStart;
	public List<int> tappedButtons;
	/// <summary>
	/// executedEventIndex, buttonIndex, anemic?, tapTime, actionTime
	/// </summary>
	public List<(int, int, bool, double, double)> actionLog;
}
}
