/*
 * Records timed samples of the user's trace against the expected point and reduces them to an
 * error measure. Start sets the time origin, AddDataPoint stamps each sample relative to it, and
 * the error methods integrate the error over the distance the user moved.
 */
#region

using System.Collections.Generic;
using AlriDex.Adapters;
using JetBrains.Annotations;
using UnityEngine;

#endregion

namespace LANRATIX.ACE.Games.TNT.Drawing {
public class DrawingRecorder {
	public struct TracePoint {
		public int time;
		public float p;
		public Vector2 userPoint;
		public Vector2 expectedPoint;

		/// <summary>
		/// The error is the Euclidean distance between the user point and the expected point.
		/// </summary>
		public double Error {
			get {
				double dx = userPoint.x - expectedPoint.x;
				double dy = userPoint.y - expectedPoint.y;
				return System.Math.Sqrt(dx * dx + dy * dy);
			}
		}
	}

	public int StartTimestamp { get; private set; }
	public List<TracePoint> samples;
	private readonly ITimeProvider _timeProvider;

	public DrawingRecorder(ITimeProvider timeProvider) {
		_timeProvider = timeProvider;
		samples = new List<TracePoint>(500);
	}

	public void Start() {
		StartTimestamp = _timeProvider.FixedTimeMs;
	}

	public void Clear() {
		samples.Clear();
		StartTimestamp = -1;
	}

	public void AddDataPoint(float p, Vector2 userPoint, Vector2 expectedPoint) {
		int fixedTime = _timeProvider.FixedTimeMs;
		samples.Add(new TracePoint {
			time = fixedTime - StartTimestamp,
			p = p,
			userPoint = userPoint,
			expectedPoint = expectedPoint
		});
	}

	/// <summary>
	/// This applies the trapezoid rule over the user's path: a move of 2 units between samples with
	/// errors 0.1 and 0.3 adds 2 × 0.2 = 0.4. Fewer than two samples give 0.
	/// </summary>
	[PureAttribute]
	public float CalculateTotalAbsError() {
		double totalAbsError = 0;

		for (int i = 1; i < samples.Count; i++) {
			double dx = samples[i - 1].userPoint.x - samples[i].userPoint.x;
			double dy = samples[i - 1].userPoint.y - samples[i].userPoint.y;

			double dist = System.Math.Sqrt(dx * dx + dy * dy);
			double errorBefore = System.Math.Abs(samples[i - 1].Error);
			double errorAfter = System.Math.Abs(samples[i].Error);

			totalAbsError += dist * (errorAfter + errorBefore) / 2f;
		}

		return (float)totalAbsError;
	}

	/// <summary>
	/// The total is divided by the last sample's p, the distance traced, and an empty recording
	/// gives positive infinity.
	/// </summary>
	public float CalculateMeanAbsError() {
		if (samples.Count > 0) {
			float traceDistance = samples[samples.Count - 1].p;
			return CalculateTotalAbsError() / traceDistance;
		}

		return float.PositiveInfinity;
	}
}
}
