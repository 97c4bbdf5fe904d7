/*
 * Tracks progress of a trace along a figure made of paths of line segments. ExtendCurve projects
 * each input point onto the current segment and keeps the furthest progress reached. When a
 * segment is done, MoveToNextSegment and MoveToNextPath advance the indices in the shared
 * DrawingState and raise the segment, path and figure events in that order. StartCurve must run
 * after StartDrawing and before any ExtendCurve, since points are appended to the last curve.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;
using Object = UnityEngine.Object;
using Random=UnityEngine.Random;


#endregion

namespace LANRATIX.ACE.Games.TNT.Drawing {
public class DrawingCtrl {
	private readonly float _drawingTolerance;
	private readonly float _drawingToleranceStartingPath;

	public event SegmentFinished OnSegmentFinished;
	public event PathFinished OnPathFinished;
	public event FigureFinished OnFigureFinished;

	private float _drawingHelp = .1f;

	public DrawingCtrl(float drawingTolerance, float drawingToleranceStartingPath) {
		_drawingTolerance = drawingTolerance;
		_drawingToleranceStartingPath = drawingToleranceStartingPath;
	}

	[PureAttribute]
	public DrawingState StartDrawing(FigureDef figureDef) {
		var state = new DrawingState {
			figureDef = figureDef,
			drawnCurves = new List<List<Vector2>>()
		};

		return state;
	}

	public void StartCurve(DrawingState drawingState) {
		drawingState.drawnCurves.Add(new List<Vector2>());
	}

	/// <summary>
	/// Every point is stored in the current curve, even one out of tolerance; only points within
	/// tolerance of the progress point can advance it.
	/// </summary>
	public void ExtendCurve(DrawingState drawingState, Vector2 position) {
		drawingState.drawnCurves.Last().Add(position);

		if (!IsItWithinTolerance(position, drawingState)) {
			return;
		}

		var startPoint = drawingState.InitialSegmentPoint();
		var endPoint = drawingState.FinalSegmentPoint();

		var startToPos = position - startPoint;
		var startToEnd = endPoint - startPoint;

		float segmentSqrDistance = startToEnd.sqrMagnitude;

		// This is the normalised projection onto the segment: for a segment from (0,0) to (2,0)
		// and a point (1,0.3), the dot product is 2 and the squared length 4, giving 0.5.
		var distance = Vector2.Dot(startToPos, startToEnd) / segmentSqrDistance;

		// Check for direction changes
		float marginToOptimizeDirectionChange = 0f;
		// This check applies only when a next segment exists, so that index currentSegment + 2 is
		// in range.
		if (drawingState.currentSegment != drawingState.SegmentCountForCurrentPath() - 1) {
			var angleBetweenSegment = GetAngleBetweenSegments(startPoint,
				endPoint,
				drawingState.figureDef.paths[drawingState.currentPath][drawingState.currentSegment + 2]);

			// For a segment of length 2 the margin is 0.1 / 2 = 0.05, so a projection of 0.95
			// already counts as complete.
			if (Mathf.Abs(angleBetweenSegment) <= 95) {
				// It is necessary to cancel this check a little sooner, to improve the flow of figures without direction changes.
				marginToOptimizeDirectionChange = _drawingHelp / Mathf.Sqrt(segmentSqrDistance);
			}
		}

		// A point behind the segment start counts as 0, and one past the end, or within the margin
		// of it, counts as 1.
		if (distance < 0f) {
			distance = 0f;
		} else if (distance + marginToOptimizeDirectionChange > 1f) {
			distance = 1f;
		}

		// Progress never decreases, so moving back along the segment undoes nothing.
		drawingState.segmentDrawnDistance = Math.Max(drawingState.segmentDrawnDistance, distance);


		if (drawingState.segmentDrawnDistance < 1f) {
			return;
		}

		MoveToNextSegment(drawingState, position);
	}

	public void FinishCurve(DrawingState drawingState) { }

	private void MoveToNextSegment(DrawingState drawingState, Vector2 position) {
		drawingState.currentSegment++;
		drawingState.segmentDrawnDistance = 0;

		if (OnSegmentFinished != null) {
			OnSegmentFinished();
		}

		if (drawingState.currentSegment >= drawingState.SegmentCountForCurrentPath()) {
			MoveToNextPath(drawingState);
		}
	}

	/// <summary>
	/// The path event fires even for the last path. Once all paths are done, currentPath is held at
	/// PathCount, which IsCompletelyDrawn checks, and the figure event follows.
	/// </summary>
	private bool MoveToNextPath(DrawingState drawingState) {
		drawingState.currentPath++;
		drawingState.currentSegment = 0;
		drawingState.segmentDrawnDistance = 0;

		if (OnPathFinished != null) {
			OnPathFinished();
		}

		if (drawingState.currentPath < drawingState.PathCount()) {
			return false;
		}

		drawingState.currentPath = drawingState.PathCount();

		if (OnFigureFinished != null) {
			OnFigureFinished();
		}

		return true;
	}

	/// <summary>
	/// Distance is measured from the current progress point on the segment. At the start of each
	/// segment the desktop uses the separate starting tolerance, while handheld devices keep the
	/// regular one.
	/// </summary>
	[PureAttribute]
	private bool IsItWithinTolerance(Vector2 newPosition, DrawingState drawingState) {
		float distanceToPointOfTrail = (drawingState.CurrentDrawingPoint() - newPosition).magnitude;

		if (drawingState.segmentDrawnDistance == 0f) {
			if (PlatformInfo.IsHandHeld) {
				return !(distanceToPointOfTrail > _drawingTolerance);
			}

			return !(distanceToPointOfTrail > _drawingToleranceStartingPath);
		}

		return !(distanceToPointOfTrail > _drawingTolerance);
	}

	[PureAttribute]
	private static float Angle(Vector2 StartPos, Vector2 EndPos) {
		float angle = Mathf.Atan2(-StartPos.y + EndPos.y, -StartPos.x + EndPos.x) * Mathf.Rad2Deg;

		if (angle < 0f) {
			angle += 360;
		}

		return angle;
	}

	/// <summary>
	/// a is the direction from Pi back to Po, so the result is the corner angle: a straight
	/// continuation gives ±180 and a right-angle turn gives ±90.
	/// </summary>
	[PureAttribute]
	private static float GetAngleBetweenSegments(Vector2 Po, Vector2 Pi, Vector2 Pf) {
		var a = Angle(Po, Pi) + 180f;
		var b = Angle(Pi, Pf);

		var diff = Mathf.DeltaAngle(a, b);

		return diff;
	}

	public delegate void SegmentFinished();

	public delegate void PathFinished();

	public delegate void FigureFinished();
}
}
