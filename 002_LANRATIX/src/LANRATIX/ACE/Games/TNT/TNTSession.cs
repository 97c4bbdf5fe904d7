/*
 * Builds the TNT session record in SessionData. Setup creates a "details" tree with discrimination
 * and trace lists for the three stages, and RecordDrawingTrial and RecordDiscriminationTrial
 * append trial dictionaries to the list for the given stage. The lists are stored by reference, so
 * trials added later appear in SessionData without being added again. Setup must run before any
 * Record call, since it creates the lists.
 */
#region

using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using SimpleFirebaseUnity;
using LANRATIX.ACE.Core.DataRecorder;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Games.TNT.Drawing;
using LANRATIX.ACE.Games.TNT.Discrimination;
using LANRATIX.ACE.Users;

#endregion

namespace LANRATIX.ACE.Games.TNT {
public class TNTSession : BaseGameSession<GameDef> {
	protected override string GameName() {
		return "TNT";
	}

	private Dictionary<string, object> _detailsData;

	private List<Dictionary<string, object>> _DS_Discrimination;
	private List<Dictionary<string, object>> _TDS_Discrimination;

	private List<Dictionary<string, object>> _TDS_Tracing;
	private List<Dictionary<string, object>> _TS_Tracing;

	private Dictionary<string, object> _rctDetails;

	public override void Setup(User user, GameDef gameDef, Firebase firebase) {
		base.Setup(user, gameDef, firebase);

		//add prepopulated JSON heirarchy objects
		_detailsData = new Dictionary<string, object>();
		SessionData.Add("details", _detailsData);

		_TS_Tracing = new List<Dictionary<string, object>>();

		_DS_Discrimination = new List<Dictionary<string, object>>();

		_TDS_Discrimination = new List<Dictionary<string, object>>();
		_TDS_Tracing = new List<Dictionary<string, object>>();

		// The resulting shape is details → discriminationOnlyStage.discrimination,
		// discriminationAndTraceStage.discrimination and .trace, and traceOnlyStage.trace.
		_detailsData.Add("discriminationOnlyStage", new Dictionary<string, object>
		{
			{"discrimination", _DS_Discrimination}
		});

		_detailsData.Add("discriminationAndTraceStage", new Dictionary<string, object>
		{
			{"discrimination", _TDS_Discrimination},
			{"trace", _TDS_Tracing}
		});

		_detailsData.Add("traceOnlyStage", new Dictionary<string, object>
		{
			{"trace", _TS_Tracing}
		});
	}

	/// <summary>
	/// Each sample becomes a dictionary holding its time from the recorder's start, both points as
	/// strings with seven decimals, and the distance traced.
	/// </summary>
	public void RecordDrawingTrial(TNTGame.Stages stage,
		int traceTimeInterval,
		string figure,
		DrawingRecorder.TracePoint[] samples
	) {
		var trial = new Dictionary<string, object> {
			{"traceTimeInterval", traceTimeInterval},
			{"figure", figure}
		};
		AddStandardTrialData(trial);

		var dataPoints = new List<Dictionary<string, object>>(samples.Length);

		for (var i = 0; i < samples.Length; i++) {
			dataPoints.Add(new Dictionary<string, object> {
				{"traceTime", samples[i].time},
				{"userPoint", samples[i].userPoint.ToString("f7")},
				{"expectedPoint", samples[i].expectedPoint.ToString("f7")},
				{"distanceTraced", samples[i].p}
			});
		}

		trial.Add("samples", dataPoints);

		// A drawing trial in the discrimination-only stage is built but stored nowhere, and an
		// unknown stage value throws.
		switch (stage) {
			case TNTGame.Stages.DiscriminationOnly:
				break;
			case TNTGame.Stages.DiscriminationDrawing:
				_TDS_Tracing.Add(trial);
				break;
			case TNTGame.Stages.DrawingOnly:
				_TS_Tracing.Add(trial);
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	/// <summary>
	/// CueTypeToString records cue types outside this map as "UNKNOWN".
	/// </summary>
	private static readonly Dictionary<TestType, string> CueTypeMap = new Dictionary<TestType, string> {
		{TestType.HCL, "HCL"},
		{TestType.LCL, "LCL"},
		{TestType.Target, "TARGET"}
	};

	public void RecordDiscriminationTrial(TNTGame.Stages stage,
		bool isValidCue,
		float responseWindow,
		bool buttonPressed,
		float responseTime,
		TestType testType,
		string cueShown,
		int tapCount,
		int interTimeInterval,
		float maxResponseTime,
		string responseWindowStartDateTime,
		string responseDateTime,
		string feedbackResult,
		bool wasResponseRecorded,
		string trialStartDateTime
	) {
		var trial = new Dictionary<string, object> {
			{"isValidCue", isValidCue},
			{"responseWindow", responseWindow},
			{"buttonPressed", buttonPressed},
			{"responseTime", responseTime},
			{"cueType", CueTypeToString(testType)},
			{"cueShown", cueShown},
			{"tapCount", tapCount},
			{"interTimeInterval", interTimeInterval}
		};
		AddStandardTrialData(trial);

		// A discrimination trial in the drawing-only stage is not stored, but OnTrialFinish still
		// receives it.
		switch (stage) {
			case TNTGame.Stages.DiscriminationOnly:
				_DS_Discrimination.Add(trial);
				break;
			case TNTGame.Stages.DiscriminationDrawing:
				_TDS_Discrimination.Add(trial);
				break;
			case TNTGame.Stages.DrawingOnly:
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		OnTrialFinish?.Invoke(trial);
	}

	/// <summary>
	/// Sends a copy carrying a Condition label that names the stage to AddTrial, so the stored
	/// trial dictionary is left unchanged. A stage not listed here gets an empty label.
	/// </summary>
	private void AddNexusTrial(Dictionary<string, object> trial, TNTGame.Stages stage) {
		string condition = "";
		switch (stage) {
			case TNTGame.Stages.DiscriminationDrawing:
				condition = "Tap & Trace";
				break;
			case TNTGame.Stages.DiscriminationOnly:
				condition = "Tap Only";
				break;
			case TNTGame.Stages.DrawingOnly:
				condition = "Trace Only";
				break;
		}

		var clonedTrial = new Dictionary<string, object>(trial);
		clonedTrial["Condition"] = condition;
		AddTrial(clonedTrial, condition);
	}

	/// <summary>
	/// Because this is static, subscribers receive the discrimination trials of every session until
	/// they unsubscribe.
	/// </summary>
	public static Action<Dictionary<string, object>> OnTrialFinish;

	[PureAttribute]
	private static string CueTypeToString(TestType cueType) {
		return CueTypeMap.ContainsKey(cueType) ? CueTypeMap[cueType] : "UNKNOWN";
	}
}
}
