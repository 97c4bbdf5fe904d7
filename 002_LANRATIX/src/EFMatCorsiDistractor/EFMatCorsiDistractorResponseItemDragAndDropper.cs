/*
 * Lets a 3D object be dragged with the mouse across a plane that faces the camera, and reports the
 * drop through callbacks. Init records the home position once and marks dragging as in use, while
 * EnableDrag gates every mouse handler. The trigger callbacks track which collider the object
 * currently overlaps, so the end-drag callback can read it through SelectedObject. Cancel and
 * ReturnToHome snap the object back to the position saved by Init.
 */
using System;
using UnityEngine;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseItemDragAndDropper : MonoBehaviour
    {
        private Vector3 mousePositionOffset;

        public Camera camera;

        private Action _beginDragAction;
        private Action _dragAction;
        private Action _endDragAction;

        private bool _canDrag = false;

        private bool _taskIsUsingDrag = false;

        /// <summary>
        /// Null until Init runs; ReturnToHome reads .Value only once Init has set _taskIsUsingDrag,
        /// and Init sets this field too.
        /// </summary>
        private Vector3? _homePos = null;

        private GameObject _selected = null;

        public void SetActions(Action beginDragAction, Action dragAction, Action endDragAction)
        {
            _beginDragAction = beginDragAction;
            _dragAction = dragAction;
            _endDragAction = endDragAction;
        }

        public void Init()
        {
            // Only the first Init stores the position, so later Init calls keep the original home
            // even if the object has moved since.
            if (_homePos == null)
            {
                _homePos = this.transform.position;
            }

            _canDrag = false;

            _taskIsUsingDrag = true;
        }

        public void EnableDrag(bool enable)
        {
            _canDrag = enable;
        }

        public void Cancel()
        {
            EnableDrag(false);
            ReturnToHome();
            _selected = null;
        }

        public void ReturnToHome(float duration=0.0f)
        {
            if (_taskIsUsingDrag)
            {
                this.transform.position = _homePos.Value;
            }
        }

        public GameObject SelectedObject()
        {
            return _selected;
        }

        private Vector3 GetMouseWorldPosition()
        {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);


            Vector3 po = this.transform.position;
            Vector3 pn = -camera.transform.forward;

            // Intersects the mouse ray with the plane through the object's current position, whose
            // normal faces the camera. For example, a ray origin at z=-10 with direction z=1 and
            // the plane at z=0 gives d=10, and the point lies on the plane.
            var d = Vector3.Dot(po - ray.origin, pn) / Vector3.Dot(ray.direction, pn);

            return ray.origin + ray.direction * d;
        }

        void OnMouseDown()
        {
            if (!_canDrag)
            {
                return;
            }

            // Keeping the grab offset stops the object's pivot from jumping to the cursor on the
            // first drag frame.
            mousePositionOffset = this.transform.position - GetMouseWorldPosition();

            _beginDragAction?.Invoke();
        }

        void OnMouseUp()
        {
            if (!_canDrag)
            {
                return;
            }
            Debug.Log($"done: _selected: {_selected}\n");
            _endDragAction?.Invoke();
        }

        void OnMouseDrag()
        {
            if (!_canDrag)
            {
                return;
            }
            this.transform.position = GetMouseWorldPosition() + mousePositionOffset;

            _dragAction?.Invoke();
        }

        void OnTriggerEnter(Collider other)
        {
            Debug.Log($"entered: {other}\n");
            _selected = other.gameObject;
        }

        void OnTriggerExit(Collider other)
        {
            _selected = null;
        }
    }
}
