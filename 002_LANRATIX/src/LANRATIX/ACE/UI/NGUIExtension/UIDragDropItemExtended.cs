/*
 * Drag-and-drop item for the games list. On drag start it raises the depth of each child widget by
 * 5 and tilts the item, and while it is dragged it refreshes the parent GamesListPanel's active
 * list about every 0.2 seconds. On release it raises OnDragFinished, undoes the tilt and the
 * depths, re-enables its collider, and refreshes the list and grid once.
 */
using LANRATIX.ACE.LocalAdmin.Panels;
using UnityEngine;

namespace LANRATIX.ACE.UI.NGUIExtension
{
    public class UIDragDropItemExtended : UIDragDropItem
    {
        public delegate void DragFinished();
        public delegate void DragStart();
        public event DragFinished OnDragFinished;
        public event DragStart OnDraggingStart;

        private UIWidget[] _widgets;
        private bool _updateGameList;
        private GamesListPanel _gamesListPanel;
        private float delay = 0;

        protected override void Start()
        {
            base.Start();
            _widgets = GetComponentsInChildren<UIWidget>();
            _gamesListPanel = GetComponentInParent<GamesListPanel>();
        }

        protected override void Update()
        {
            base.Update();
            if (_updateGameList)
            {
                // delay adds up frame time, and once it passes 0.2 it is set back to zero, which
                // limits the refresh to about five times a second.
                if (delay > 0.2f)
                {
                    delay = 0;
                    _gamesListPanel.UpdateActiveGamesList();
                }
                delay += Time.deltaTime;
            }
        }

        protected override void OnDragDropRelease(GameObject surface)
        {
            // The event is raised without a null check, so a handler must be subscribed before any
            // drop.
            OnDragFinished();            
            // The +3 degree rotation and the -5 depth undo the -3 and +5 applied in
            // OnDragDropStart.
            transform.Rotate(new Vector3(0, 0, 3));
            _widgets = GetComponentsInChildren<UIWidget>();
            foreach (var widget in _widgets)
            {
                widget.depth -= 5;
            }
            GetComponent<BoxCollider>().enabled = true;
            _updateGameList = false;
            _gamesListPanel.UpdateActiveGamesList();
            _gamesListPanel.UpdateGrid();
        }

        protected override void OnDragDropStart()
        {
            base.OnDragDropStart();
            _widgets = GetComponentsInChildren<UIWidget>();
            foreach (var widget in _widgets)
            {
                widget.depth += 5;
            }            
            transform.Rotate(new Vector3(0, 0, -3));
            _updateGameList = true;
        }
    }
}
