/*
 * Holds the progress of tracing one FigureDef: the path index, the segment index within that path,
 * the fraction of that segment done, and the raw drawn curves. Segment i of a path runs from point
 * i to i+1. DrawingCtrl advances the indices, and the query methods read them.
 */
#region

using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

#endregion

namespace LANRATIX.ACE.Games.TNT.Drawing {
public class DrawingState {
	public FigureDef figureDef;
	public int currentPath;
	public int currentSegment;
	public float segmentDrawnDistance;
	public List<List<Vector2>> drawnCurves;

	[PureAttribute]
	public Vector2 InitialSegmentPoint() {
		return figureDef.paths[currentPath][currentSegment];
	}

	[PureAttribute]
	public Vector2 FinalSegmentPoint() {
		return figureDef.paths[currentPath][currentSegment + 1];
	}

	[PureAttribute]
	public Vector2 FinalPathPoint(int pathIndex) {
		return figureDef.paths[pathIndex].Last();
	}

	/// <summary>
	/// This is linear interpolation: a fraction of 0.25 along (0,0)-(4,0) gives (1,0).
	/// </summary>
	[PureAttribute]
	public Vector2 CurrentDrawingPoint() {
		return InitialSegmentPoint() + (FinalSegmentPoint() - InitialSegmentPoint()) * segmentDrawnDistance;
	}

	[PureAttribute]
	public int SegmentCountForCurrentPath() {
		return figureDef.paths[currentPath].Length - 1;
	}

	[PureAttribute]
	public int PathCount() {
		return figureDef.paths.Length;
	}

	[PureAttribute]
	public float CurrentDrawingAngle() {
		var direction = FinalSegmentPoint() - InitialSegmentPoint();
		return Mathf.Atan2(direction.y, direction.x);
	}

	[PureAttribute]
	public bool IsCompletelyDrawn() {
		return currentPath == figureDef.paths.Length;
	}

	/// <summary>
	/// Sums the full segment lengths before the current point plus the drawn fraction of the
	/// current segment. For segments of length 3 and 4, with current segment 1 at 0.5, the result
	/// is 3 + 2 = 5. Once the figure is complete no segment matches, so the whole figure length is
	/// returned.
	/// </summary>
	[PureAttribute]
	public float TotalDistanceDrawn() {
		float totalDistance = 0;
		bool isOutsideOptimizedPath = true;

		for (int i = 0; i < figureDef.paths.Length; i++) {
			var path = figureDef.paths[i];
			bool pathHasBeenStarted = i == currentPath;

			for (int j = 0; j < path.Length - 1; j++) {
				float distance = (path[j + 1] - path[j]).magnitude;

				bool segmentHasBeenStarted = j == currentSegment;


				if (pathHasBeenStarted && segmentHasBeenStarted) {
					totalDistance += distance * segmentDrawnDistance;
					isOutsideOptimizedPath = false;
					break;
				}

				totalDistance += distance;
			}

			if (!isOutsideOptimizedPath) { break; }
		}

		return totalDistance;
	}
}
}
