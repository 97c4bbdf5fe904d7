/*
 * Connects NGUI pointer input to DrawingCtrl, one figure at a time. AllowDrawingForFigure creates
 * the DrawingState and shows the sprite, and BeginTracing shows the marker and enables input.
 * OnPress and OnDrag convert the bound touch's positions into figure units by dividing by the
 * sprite size, then pass them to ExtendCurve. DrawingCtrl events then rebind touch per path and,
 * on completion, stop tracing, update the figure count and play feedback. OnNewPoint reports each
 * accepted drag with the distance drawn along the figure.
 */
#region

using System;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;
using Object = UnityEngine.Object;
using Random=UnityEngine.Random;

#endregion

namespace LANRATIX.ACE.Games.TNT.Drawing {
[RequireComponent(typeof(UIWidget))]
public class DrawingsContainer : BaseComponent {
	[SerializeField] private UIWidget _drawingMarker;
	[SerializeField] private FigureDefList _figureDefList;

	[SerializeField] private UISprite _figureSprite;
	[SerializeField] private UILabel _figuresCounter;
	[SerializeField] private AudioSource _audioSource;

	[SerializeField] private UITweener _appearTween;
	[SerializeField] private UITweener _correctFeedbackTweener;

	[SerializeField] private float _handheldDrawingTolerance = .21f;
	[SerializeField] private float _desktopDrawingTolerance = .5f;
	[SerializeField] private float _DrawingToleranceStartingPath = .1f;

	private DrawingCtrl _drawingCtrl;
	private DrawingState _drawingState;

	[HideInInspector] public bool IsTracing;
	[HideInInspector] public FigureDef[] FigureDefs;
	[HideInInspector] public FigureDef CurrentFigure;

	private Vector2 _spriteScale;
	/// <summary>
	/// -10 means no touch is bound, while -1 is NGUI's left mouse button id, which
	/// CurrentTouchLocation handles.
	/// </summary>
	private int _currentTouchId = -10;
	private int _figureCount;
	private bool _doesFigureCounterIncrease = true;

	public delegate void NewPoint(float distanceDrawn, Vector2 userPos, Vector2 expectedPos);

	public NewPoint OnNewPoint;

	protected override void Awake() {
		base.Awake();
		FigureDefs = _figureDefList.Get();

		// Handheld and desktop get different tolerances, while the starting-path tolerance is
		// shared.
		_drawingCtrl = new DrawingCtrl(
			PlatformInfo.IsHandHeld ? _handheldDrawingTolerance : _desktopDrawingTolerance,
			_DrawingToleranceStartingPath
		);

		_drawingCtrl.OnPathFinished += OnPathFinished;
		_drawingCtrl.OnFigureFinished += OnFigureFinished;
		_drawingCtrl.OnSegmentFinished += OnSegmentFinished;

		ClearDrawings();
	}

	protected override void OnEnable() {
		base.OnEnable();
		_appearTween.enabled = false;
		_correctFeedbackTweener.enabled = false;
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		_drawingCtrl.OnPathFinished -= OnPathFinished;
		_drawingCtrl.OnFigureFinished -= OnFigureFinished;

	}

	private Vector2 _prevMousePos;

	private bool _playGuardianEnable;


	/// <summary>
	/// increases decides whether each finished figure adds one to the count or subtracts one from
	/// it.
	/// </summary>
	public void SetupFigureCounter(int initialCount, bool increases) {
		this._doesFigureCounterIncrease = increases;
		_figureCount = initialCount;
		_figuresCounter.text = "";
	}

	public void ClearDrawings() {
		IsTracing = false;

		_currentTouchId = -10;

		_drawingMarker.gameObject.SetActive(false);
		_appearTween.PlayReverse();
		_correctFeedbackTweener.enabled = false;

		_figureSprite.alpha = 0f;
		_figuresCounter.text = "";
	}

	/// <summary>
	/// This must be called before BeginTracing, which reads _drawingState.
	/// </summary>
	public void AllowDrawingForFigure(int figureIndex) {
		CurrentFigure = FigureDefs[figureIndex];
		_drawingState = _drawingCtrl.StartDrawing(CurrentFigure);
		PrintFigure(CurrentFigure);
		_figuresCounter.text = _figureCount.ToString();
	}

	public void BeginTracing() {
		_drawingMarker.gameObject.SetActive(true);
		StartNewPath();
		IsTracing = true;
		// The sprite size captured here scales every input and marker position until the next
		// BeginTracing.
		_spriteScale = _figureSprite.localSize;
		UpdateDrawingMarker();

		Debug.Log("BeginTracing");
		StartCurve();
	}

	private void PrintFigure(FigureDef figureDef) {
		_figureSprite.spriteName = figureDef.name;

		_appearTween.PlayForward();
		_correctFeedbackTweener.enabled = false;
	}

	private void StartNewPath() {
		_currentTouchId = -10;
	}

	private void FinishPath(int path) {
	}

	private void StartCurve() {
		_drawingCtrl.StartCurve(_drawingState);
	}

	/// <summary>
	/// This NGUI callback lets only one touch drive the drawing. A press binds that touch and
	/// starts a new curve, and a release by the same touch unbinds it; other touches are ignored
	/// while one is bound.
	/// </summary>
	[UsedImplicitly]
	private void OnPress(bool isDown) {
		if (!IsTracing) {
			return;
		}

		if (isDown && _currentTouchId == -10) {	// -10 is literally no touch
			_currentTouchId = UICamera.currentTouchID;
			StartCurve();
		} else if (!isDown && _currentTouchId == UICamera.currentTouchID) {
			_currentTouchId = -10;
			_drawingCtrl.FinishCurve(_drawingState);
		}
	}

	/// <summary>
	/// This is the NGUI drag callback, and positions are divided by the sprite size so they match
	/// the units of the figure's path points.
	/// </summary>
	[UsedImplicitly]
	private void OnDrag() {
		if (_playGuardianEnable) {
			return;
		}

		if (!IsTracing || _currentTouchId != UICamera.currentTouchID) {
			return;
		}

		var newPosition = CurrentTouchLocation();
		newPosition.x /= _spriteScale.x;
		newPosition.y /= _spriteScale.y;
		_drawingCtrl.ExtendCurve(_drawingState, newPosition);

		// Completing the figure clears IsTracing from OnFigureFinished. Returning here keeps the
		// marker and OnNewPoint from reading the state once currentPath equals the path count,
		// where CurrentDrawingPoint would index past the paths.
		if (!IsTracing) {
			return;
		}

		UpdateDrawingMarker();
		if (OnNewPoint != null) {
			OnNewPoint(_drawingState.TotalDistanceDrawn(), newPosition, _drawingState.CurrentDrawingPoint());
		}
	}

	// Tester
	public void SimulationOnPress() {
		_currentTouchId = UICamera.currentTouchID;
		StartCurve();
	}

	public void SimulationOnPressRelase() {
		_drawingCtrl.FinishCurve(_drawingState);
	}

	/// <summary>
	/// This test helper steps from the current progress point along the direction of the marker's
	/// Direction child, which it looks up by scene path. Each step is 0.9 of the starting-path
	/// tolerance, so it stays shorter than that tolerance.
	/// </summary>
	public void SimulationOnDrag(string drawingsContainerParentPath) {
		Transform act = GameObject.Find(drawingsContainerParentPath + "/DrawingsContainer/DrawingMarker/Direction").transform;
		Transform prev = GameObject.Find(drawingsContainerParentPath + "/DrawingsContainer/DrawingMarker").transform;

		Vector2 trailPos = _drawingState.CurrentDrawingPoint();
		Vector2 Vec2 = new Vector2(act.position.x - prev.position.x, act.position.y - prev.position.y);

		Vec2 = Vec2.normalized * _DrawingToleranceStartingPath*.9f;

		Vector2 newPosition = new Vector2(trailPos.x + Vec2.x, trailPos.y + Vec2.y);




		_drawingCtrl.ExtendCurve(_drawingState, newPosition);

		if (!IsTracing) {
			return;
		}

		UpdateDrawingMarker();
		if (OnNewPoint != null) {
			OnNewPoint(_drawingState.TotalDistanceDrawn(), Vec2, _drawingState.CurrentDrawingPoint());
		}
	}

	/// <summary>
	/// The mouse uses Input.mousePosition and touches use the NGUI touch position. The screen point
	/// goes through the camera for this layer into world space, then into this object's local
	/// space.
	/// </summary>
	private Vector2 CurrentTouchLocation() {
		Vector2 position;
		if (_currentTouchId == -1) {
			position = Input.mousePosition;
		} else {
			position = UICamera.currentTouch.pos;
		}
		Vector3 pos = NGUITools.FindCameraForLayer(gameObject.layer).ScreenToWorldPoint(position);
		return transform.worldToLocalMatrix.MultiplyPoint3x4(pos);
	}

	/// <summary>
	/// While enabled, drags and marker updates are skipped.
	/// </summary>
	public void PlayGuardianState(bool enable) {
		_playGuardianEnable = enable;
	}

	private void UpdateDrawingMarker() {
		if (_playGuardianEnable) {
			return;
		}

		var markerPosition = _drawingState.CurrentDrawingPoint();
		markerPosition.x *= _spriteScale.x;
		markerPosition.y *= _spriteScale.y;
		float markerAngle = _drawingState.CurrentDrawingAngle();

		_drawingMarker.transform.localPosition = markerPosition;
		_drawingMarker.transform.localEulerAngles = Vector3.forward * (markerAngle * Mathf.Rad2Deg);
	}

	/// <summary>
	/// Clearing the bound touch between paths means the current finger no longer drives drawing, so
	/// the next path begins with a new press.
	/// </summary>
	private void OnPathFinished() {
		FinishPath(_drawingState.currentPath - 1);

		if (_drawingState.IsCompletelyDrawn()) { return; }

		StartNewPath();
	}

	private void OnSegmentFinished() {
		if (_drawingState.IsCompletelyDrawn()) { }
	}

	/// <summary>
	/// The counter label is not refreshed here; the new count appears at the next
	/// AllowDrawingForFigure.
	/// </summary>
	private void OnFigureFinished() {
		_drawingMarker.gameObject.SetActive(false);
		IsTracing = false;

		if (_doesFigureCounterIncrease) {
			_figureCount++;
		} else {
			_figureCount--;
		}

		_appearTween.enabled = false;
		_appearTween.ResetToBeginning();
		_correctFeedbackTweener.ResetToBeginning();
		_correctFeedbackTweener.PlayForward();

		_audioSource.Play();
	}
}
}
