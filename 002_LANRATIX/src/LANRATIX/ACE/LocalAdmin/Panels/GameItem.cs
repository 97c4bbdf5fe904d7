/*
 * Row in the admin games list for one game, showing its icon, its localized name and a toggle that
 * records in GlobalConfig whether the game is active. Start stretches the row across its
 * grandparent and hooks it into the row's drag-and-drop item and the grandparent scroll view. The
 * row highlights while dragged and cannot be picked up while the list scrolls. Toggle changes go
 * to the config, and then the parent GamesListPanel rebuilds its active list.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.UI.NGUIExtension;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.Panels
{
    [RequireComponent(typeof(UIToggle))]
    [RequireComponent(typeof(UIWidget))]
    public class GameItem : BaseComponent
    {
        [SerializeField]
        private Color _normalColor;
        [SerializeField]
        private Color _highlightColor;
        private UIWidget _widget;
        private UIToggle _toggle;
        private UISprite _iconSprite;
        private I2.Loc.Localize _nameLocalize;
        private string _gameName;
        private bool _initialized;
        private UIDragDropItemExtended _dragDropExtended;
        private UISprite _background;

        public string GameName { get { return _gameName; } }

        protected override void Awake()
        {
            base.Awake();

            _widget = GetComponent<UIWidget>();
            _toggle = GetComponent<UIToggle>();
            _iconSprite = transform.Find("Icon").GetComponent<UISprite>();
            _nameLocalize = GetComponentInChildren<I2.Loc.Localize>(true);

            EventDelegate.Add(_toggle.onChange, ToggleCallback);
        }

        private UIDragScrollView _dragScrollView;
        private UIScrollView _uiscrollview;
        protected override void Start()
        {
            base.Start();

            // Relative positions 0 and 1 with zero offsets pin the row's left and right edges to
            // the grandparent's edges, so the row spans its full width; anchors are recomputed
            // only on enable.
            _widget.leftAnchor.Set(transform.parent.parent, 0f, 0f);
            _widget.rightAnchor.Set(transform.parent.parent, 1f, 0f);
            _widget.updateAnchors = UIRect.AnchorUpdate.OnEnable;

            _background = transform.Find("Background").GetComponent<UISprite>();
            _dragDropExtended = transform.GetComponent<UIDragDropItemExtended>();
            _dragScrollView = GetComponent<UIDragScrollView>();
            _dragDropExtended.pressAndHoldDelay = .5f;
            _dragDropExtended.OnDraggingStart += OnDragStart;
            _dragDropExtended.OnDragFinished += OnDragFinish;
            _background.color = _normalColor;

            _uiscrollview = transform.parent.parent.GetComponent<UIScrollView>();
            _uiscrollview.onDragFinished += ScrollerDragFinish;
            _uiscrollview.onDragStarted += ScrollerDragStart;
        }

        private void ScrollerDragFinish()
        {
            _dragDropExtended.interactable = true;
            _background.color = _normalColor;
        }

        /// <summary>
        /// Drag-drop stays disabled for the whole scroll gesture and is re-enabled, with the normal
        /// color, when the gesture ends.
        /// </summary>
        private void ScrollerDragStart()
        {
            _dragDropExtended.interactable = false;
        }

        protected override void OnDestroy()
        {
            EventDelegate.Remove(_toggle.onChange, ToggleCallback);
            // The drag and scroll references are set only in Start, so if the row is destroyed
            // before Start has run they are null and the failure is caught and logged.
            try
            {
                _dragDropExtended.OnDraggingStart -= OnDragStart;
                _dragDropExtended.OnDragFinished -= OnDragFinish;
                _uiscrollview.onDragFinished -= ScrollerDragFinish;
                _uiscrollview.onDragStarted -= ScrollerDragStart;
            }
            catch
            {
                DebugX.LogError("Fail unlink with delegate");
            }

            base.OnDestroy();
        }

        private void ToggleCallback()
        {
            GlobalConfig.Get().SetGameActive(_gameName, _toggle.value);
            GetComponentInParent<GamesListPanel>().UpdateActiveGamesList();
        }

        public void SetGame(string gameName)
        {
            // The name is stored before the toggle is set, so any change callback that this
            // assignment triggers records state under the new name.
            _gameName = gameName;
            _iconSprite.spriteName = gameName;
            // For example, a game named Foo uses the sprite Foo and the localization term
            // Foo_Name.
            _nameLocalize.SetTerm(string.Format("{0}_Name", gameName));
            _nameLocalize.SendMessage("OnLocalize", true);
            _toggle.value = GlobalConfig.Get().IsGameActive(gameName);
        }

        private void OnDragStart()
        {
            _background.color = _highlightColor;
        }

        private void OnDragFinish()
        {
            _background.color = _normalColor;
            _dragScrollView.enabled = true;
        }
    }
}
