/*
 * Extends NGUI's UIButton with callback properties that other code assigns. Each press or release
 * calls Pressed or Released, then OnStateChanged, skipping any that are unset. SetVisible and
 * SetEnabled change the GameObject or IsEnabled, and raise OnHidden or OnDisabled only when hiding
 * or disabling. OnEnableChange hears every SetEnabled call.
 */
using JetBrains.Annotations;
using LANRATIX.ACE.Utilities;


namespace LANRATIX.ACE.UI
{
    public class BasicButton : UIButton, IBasicButton
    {
        public delegate void EnableChange(bool enable);

        public EnableChange OnEnableChange;
        public ClickCallback Pressed { get; set; }
        public ClickCallback Released { get; set; }

        public StateChanged OnStateChanged { get; set; }
        public ButtonHidden OnHidden { get; set; }

        public ButtonDisabled OnDisabled { get; set; }

        /// <summary>
        /// These are empty virtual hooks, so subclasses can override them and still call the base
        /// methods.
        /// </summary>
        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected override void OnPress(bool isPressed)
        {
            // NGUI's own press handling runs before any of the callbacks.
            base.OnPress(isPressed);

            if (isPressed)
                OnButtonPressed();
            else
                OnButtonReleased();
            OnChangeState(isPressed);
        }

        private void OnChangeState(bool isPressed)
        {
            if (OnStateChanged != null) OnStateChanged(this, isPressed);
        }

        private void OnButtonPressed()
        {
            if (Pressed != null) Pressed(this);
        }

        private void OnButtonReleased()
        {
            if (Released != null) Released(this);
        }

        public void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
            if (!visible && OnHidden != null)
            {
                OnHidden(this);
            }
        }

        public void SetEnabled(bool enable)
        {
            // Listeners run before IsEnabled changes, so at that point they still see the old
            // state.
            if (OnEnableChange != null)
                OnEnableChange(enable);
            IsEnabled = enable;
            if (!enable && OnDisabled != null)
            {
                OnDisabled(this);
            }
        }

        /// <summary>
        /// The JetBrains annotation keeps code inspection from flagging these methods as unused,
        /// for example when they are wired up only from inspector events.
        /// </summary>
        [UsedImplicitly]
        public void Enable()
        {
            SetEnabled(true);
        }

        [UsedImplicitly]
        public void Disable()
        {
            SetEnabled(false);
        }
    }
}
