// Stand-in for the NGUI plug-in: buttons, toggles, inputs, popup lists, key bindings, drag-drop items and sounds.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = Color.white;
    public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;
    protected State mState = State.Normal;
    Color mDefaultColor;
    bool mInitDone;

    public State state { get { return mState; } set { SetState(value, false); } }

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; }
    }

    /// <summary>
    /// Only a UIWidget's colour is read, white otherwise; NGUI's UIButtonColor also reads a
    /// renderer's material or a light.
    /// </summary>
    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        var w = tweenTarget.GetComponent<UIWidget>();
        mDefaultColor = w != null ? w.color : Color.white;
    }

    // Takes the target widget's present colour as the normal colour.
    public void CacheDefaultColor()
    {
        mInitDone = false;
        Init();
    }

    /// <summary>
    /// Colours change at once, ignoring duration and instant; NGUI's UIButtonColor tweens them over
    /// duration unless instant is true.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        Init();
        mState = state;
        var w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (w == null) return;
        switch (state)
        {
            case State.Hover: w.color = hover; break;
            case State.Pressed: w.color = pressed; break;
            case State.Disabled: w.color = disabledColor; break;
            default: w.color = mDefaultColor; break;
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (enabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }
}

public class UIButton : UIButtonColor, UnityStandIn.IScreenButton
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite;
    public string pressedSprite;

    // Off also turns the collider off (or the component, when there is no collider).
    public bool IsEnabled
    {
        // With no collider the button counts as enabled; NGUI's UIButton counts it as disabled
        // unless a 2D collider is on.
        get
        {
            if (!enabled) return false;
            var c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            if (IsEnabled == value) return;
            var c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        var sp = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
        // Hover and Disabled leave the sprite as it is; NGUI's UIButton switches to its hover and
        // disabled sprites.
        string name = state == State.Pressed ? pressedSprite : state == State.Normal ? normalSprite : null;
        if (sp != null && !string.IsNullOrEmpty(name)) sp.spriteName = name;
    }

    protected override void OnPress(bool isPressed)
    {
        if (IsEnabled) base.OnPress(isPressed);
    }

    /// <summary>
    /// NGUI skips the click while another button's onClick runs and for right or middle mouse
    /// clicks; this stub checks neither.
    /// </summary>
    void OnClick()
    {
        if (!IsEnabled) return;
        var prev = current;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = prev; }
    }

    bool UnityStandIn.IScreenButton.ScreenClickable { get { return this != null && isActiveAndEnabled && IsEnabled; } }

    // A click as NGUI's camera delivers it: press, release, click, to every component of the object.
    void UnityStandIn.IScreenButton.ScreenClick()
    {
        if (!((UnityStandIn.IScreenButton)this).ScreenClickable) return;
        UICamera.currentTouchID = -1;
        gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}

public class UIToggle : UIWidgetContainer
{
    static readonly List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public bool instantTween;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool mValue;

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }

    void OnClick()
    {
        if (enabled && (group == 0 || !mValue)) value = !mValue;
    }

    // Setting fires onChange; switching on turns the other toggles of the same group off.
    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            if (value && group != 0)
                foreach (var t in list.ToArray())
                    if (t != this && t != null && t.group == group) t.value = false;
            var prev = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = prev; }
        }
    }
}

public class UIInput : UIWidgetContainer, UnityStandIn.IScreenInput
{
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, NumberPad }
    /// <summary>
    /// NGUI's UIInput also has alphanumeric, username, name and filename validation.
    /// </summary>
    public enum Validation { None, Integer, Float }

    public static UIInput current;

    public UILabel label;
    public KeyboardType keyboardType = KeyboardType.Default;
    public Validation validation = Validation.None;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";

    public string defaultText
    {
        get { return mDefaultText; }
        set { mDefaultText = value ?? ""; UpdateLabel(); }
    }

    public string value { get { return mValue; } set { Set(value, true); } }

    public void Set(string value, bool notify)
    {
        value = Validate(value ?? "");
        if (mValue == value) return;
        mValue = value;
        UpdateLabel();
        if (!notify) return;
        var prev = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = prev; }
    }

    void UpdateLabel()
    {
        if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText;
    }

    string Validate(string s)
    {
        if (validation == Validation.None) return s;
        var sb = new System.Text.StringBuilder();
        bool dot = false;
        foreach (char c in s)
        {
            if (char.IsDigit(c) || (c == '-' && sb.Length == 0)) sb.Append(c);
            else if (c == '.' && validation == Validation.Float && !dot) { dot = true; sb.Append(c); }
        }
        return sb.ToString();
    }

    string UnityStandIn.IScreenInput.ScreenValue { get { return value; } set { this.value = value; } }
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            var prev = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = prev; }
        }
    }
}

public class UIKeyBinding : MonoBehaviour
{
    public enum Action { PressAndClick, Select, All }

    public KeyCode keyCode = KeyCode.None;
    public Action action = Action.PressAndClick;
    bool mPress;

    protected virtual void Start() { }

    protected virtual void OnEnable() { }

    protected virtual void OnDisable() { mPress = false; }

    /// <summary>
    /// Always true, as this stub has no modifier setting; NGUI's UIKeyBinding checks the modifier
    /// key it is set to need.
    /// </summary>
    protected bool IsModifierActive() { return true; }

    protected virtual void Update()
    {
        if (UICamera.inputHasFocus || keyCode == KeyCode.None || !IsModifierActive()) return;
        bool down = UICamera.GetKeyDown(keyCode), up = UICamera.GetKeyUp(keyCode);
        if (down) mPress = true;
        if (action == Action.PressAndClick || action == Action.All)
        {
            if (down)
            {
                UICamera.currentTouchID = -1;
                UICamera.currentKey = keyCode;
                OnBindingPress(true);
            }
            if (mPress && up)
            {
                UICamera.currentTouchID = -1;
                UICamera.currentKey = keyCode;
                OnBindingPress(false);
                OnBindingClick();
            }
        }
        if (up) mPress = false;
    }

    protected virtual void OnBindingPress(bool pressed)
    {
        gameObject.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void OnBindingClick()
    {
        gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}

public class UIDragDropItem : MonoBehaviour
{
    public float pressAndHoldDelay = 1f;
    public bool interactable = true;

    protected virtual void Start() { }

    protected virtual void Update() { }

    // NGUI's camera sends these when a drag begins and ends on the object.
    void OnDragStart()
    {
        if (enabled && interactable) OnDragDropStart();
    }

    void OnDragEnd()
    {
        if (enabled && interactable) OnDragDropRelease(null);
    }

    protected virtual void OnDragDropStart()
    {
        var sv = GetComponent<UIDragScrollView>();
        if (sv != null) sv.enabled = false;
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        var sv = GetComponent<UIDragScrollView>();
        if (sv != null) sv.enabled = true;
    }
}

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;

    /// <summary>
    /// NGUI plays the clip via NGUITools.PlaySound on the AudioListener's object; here an
    /// AudioSource on this object plays it, added if missing.
    /// </summary>
    public void Play()
    {
        if (!enabled || audioClip == null) return;
        var src = GetComponent<AudioSource>();
        if (src == null) src = gameObject.AddComponent<AudioSource>();
        src.clip = audioClip;
        src.volume = volume;
        src.Play();
    }
}
