/*
 * Moves a dragged marker along a number line in world space and reports where it sits as a 0-to-1
 * fraction of the line. The owner calls Init, SetContstraintProps and SetActions, then
 * EnableDrag(true). After that the EventSystem drives the three drag handlers, which do nothing
 * while dragging is disabled. Each drag step projects the pointer onto a camera-facing plane and
 * clamps the result to the line.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;


namespace EFMatNumberLine {
  public class EFMatNumberLineDragAndDropper : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {
		public Camera _camera;

    private Vector3 _lineSize;
    private Vector3 _linePosition;
    private bool _canDrag;
    /// <summary>
    /// Nullable so that Init records the starting position only once. ReturnToHome and ConstrainPos
    /// read .Value, so Init must run before either of them.
    /// </summary>
    private Vector3? _homePos = null;

		private float _itemHeight = 0.7f;
		private float _pipHeight = 0.1f;

		private System.Action _beginDragAction;
		private System.Action _dragAction;
		private System.Action _endDragAction;

		public void Init() {
			if(!_homePos.HasValue) _homePos = transform.position;
			_canDrag = false;
		}

		public void EnableDrag(bool enable) {
			_canDrag = enable;
		}

		public void SetContstraintProps(Vector3 lineSize, Vector3 linePosition) {
			_lineSize = lineSize;
			_linePosition = linePosition;
		}

		public void SetActions(System.Action beginDragAction, System.Action dragAction, System.Action endDragAction) {
			_beginDragAction = beginDragAction;
			_dragAction = dragAction;
			_endDragAction = endDragAction;
		}

		public void ReturnToHome() {
			transform.position = _homePos.Value;
		}

		public Vector3 Position() {
			return this.transform.position;
		}

		public float Value() {
			// Assumes the line is centered at world x 0, as the clamp in ConstrainPos does. For
			// example, width 10 and x 2.5 give (2.5 + 5) / 10 = 0.75, and the clamp keeps the
			// result between 0 and 1.
			return (Position().x + (_lineSize.x/2))/_lineSize.x;
		}

		public void OnDrag(PointerEventData eventData) {
			if(!_canDrag) return;
			
			Ray r = _camera.ScreenPointToRay(Input.mousePosition);
			Vector3 p0 = transform.position;
			Vector3 n = -_camera.transform.forward;

			// Ray-plane intersection: t is the distance along the pointer ray to the plane through
			// the marker's current position whose normal faces the camera, so the marker keeps its
			// depth.
			float t = (Vector3.Dot(p0 - r.origin, n)) / Vector3.Dot(r.direction, n);

			var pos = r.origin + (r.direction * t);
			this.transform.position = ConstrainPos(pos);

			_dragAction?.Invoke();
    }

		private Vector3 ConstrainPos(Vector3 pos) {
			float halfLineLength = _lineSize.x/2;

			Vector3 c = new Vector3(pos.x, pos.y, pos.z);
			c.x = Math.Max(-halfLineLength, c.x);
			c.x = Math.Min(halfLineLength, c.x);
			// y is capped at the home height above and at SnapYPos below; because Max runs last,
			// the snap height wins if it lies above home.
			c.y = Math.Min(_homePos.Value.y, c.y);
			c.y = Math.Max(SnapYPos(), c.y);
			return c;
		}

		public float SnapYPos() {
			// For example, a line at y 0 gives 0 + 0.35 + 0.1 = 0.45.
			return _linePosition.y + _itemHeight/2 + _pipHeight;
		}

		public void SnapToLine(float duration) {
			Vector3 p = transform.position;
			p.y = SnapYPos();

			if(duration > 0) {
				transform.DOMove(p, duration).SetEase(Ease.OutQuad);
			} else {
				transform.position = p;
			}

		}

		// IBeginDragHandler
		public void OnBeginDrag(PointerEventData eventData) {
			if(!_canDrag) return;

			_beginDragAction?.Invoke();
		}

		// IEndDragHandler
		public void OnEndDrag(PointerEventData eventData) {
			if(!_canDrag) return;

			_endDragAction();
		}
	}
}
