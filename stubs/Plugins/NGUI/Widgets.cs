// Stand-in for the NGUI plug-in: rects, widgets, labels, sprites, panels and the root (state kept; anchors are data only, no layout engine).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
        public UIRect rect;
        public Camera targetCam;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            rect = target != null ? target.GetComponent<UIRect>() : null;
            Set(relative, absolute);
        }

        // The target's left, top, right and bottom edge midpoints, in the space of relativeTo (world space if null).
        public Vector3[] GetSides(Transform relativeTo)
        {
            if (target == null) return null;
            var widget = target.GetComponent<UIWidget>();
            var panel = target.GetComponent<UIPanel>();
            Vector3 c = widget != null ? widget.CalculateBounds().center : Vector3.zero;
            float w = widget != null ? widget.width : panel != null ? panel.width : Screen.width;
            float h = widget != null ? widget.height : panel != null ? panel.height : Screen.height;
            var sides = new[]
            {
                new Vector3(c.x - w * 0.5f, c.y), new Vector3(c.x, c.y + h * 0.5f),
                new Vector3(c.x + w * 0.5f, c.y), new Vector3(c.x, c.y - h * 0.5f)
            };
            var toWorld = target.worldToLocalMatrix.inverse;
            for (int i = 0; i < 4; i++)
            {
                sides[i] = toWorld.MultiplyPoint3x4(sides[i]);
                if (relativeTo != null) sides[i] = relativeTo.worldToLocalMatrix.MultiplyPoint3x4(sides[i]);
            }
            return sides;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint { relative = 1f };
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint { relative = 1f };
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    public UIRect parent
    {
        get { return transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent.gameObject) : null; }
    }

    public void SetAnchor(Transform t)
    {
        SetAnchor(t, 0f, 0, 0f, 0, 1f, 0, 1f, 0);
    }

    public void SetAnchor(GameObject go)
    {
        SetAnchor(go != null ? go.transform : null);
    }

    // Absolute offsets from the target's edges.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        SetAnchor(go != null ? go.transform : null, 0f, left, 0f, bottom, 1f, right, 1f, top);
    }

    // Relative positions on the target's edges.
    public void SetAnchor(GameObject go, float left, float bottom, float right, float top)
    {
        SetAnchor(go != null ? go.transform : null, left, 0, bottom, 0, right, 0, top, 0);
    }

    public void SetAnchor(GameObject go, float left, int leftOffset, float bottom, int bottomOffset,
        float right, int rightOffset, float top, int topOffset)
    {
        SetAnchor(go != null ? go.transform : null, left, leftOffset, bottom, bottomOffset, right, rightOffset, top, topOffset);
    }

    void SetAnchor(Transform t, float left, int leftOffset, float bottom, int bottomOffset,
        float right, int rightOffset, float top, int topOffset)
    {
        leftAnchor.Set(t, left, leftOffset);
        bottomAnchor.Set(t, bottom, bottomOffset);
        rightAnchor.Set(t, right, rightOffset);
        topAnchor.Set(t, top, topOffset);
        ResetAndUpdateAnchors();
    }

    public void ResetAndUpdateAnchors()
    {
        foreach (var a in new[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor })
            a.rect = a.target != null ? a.target.GetComponent<UIRect>() : null;
    }

    public virtual void ParentHasChanged()
    {
        ResetAndUpdateAnchors();
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }
    public delegate void OnDimensionsChanged();

    public OnDimensionsChanged onChange;
    public Pivot pivot = Pivot.Center;
    public int depth;
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] AspectRatioSource mKeep = AspectRatioSource.Free;
    [SerializeField] float mAspect = 1f;
    Texture mTexture;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    public int width
    {
        get { return mWidth; }
        set { SetDimensions(value, mKeep == AspectRatioSource.BasedOnWidth ? Mathf.RoundToInt(value / mAspect) : mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetDimensions(mKeep == AspectRatioSource.BasedOnHeight ? Mathf.RoundToInt(value * mAspect) : mWidth, value); }
    }

    public AspectRatioSource keepAspectRatio
    {
        get { return mKeep; }
        set
        {
            if (value != AspectRatioSource.Free && mKeep == AspectRatioSource.Free && mHeight != 0) mAspect = (float)mWidth / mHeight;
            mKeep = value;
        }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public void SetDimensions(int w, int h)
    {
        w = Mathf.Max(w, 2);
        h = Mathf.Max(h, 2);
        if (w == mWidth && h == mHeight) return;
        mWidth = w;
        mHeight = h;
        MarkAsChanged();
    }

    public virtual void MarkAsChanged()
    {
        if (onChange != null) onChange();
    }

    public Bounds CalculateBounds()
    {
        float px = (int)pivot % 3 * 0.5f, py = 1f - (int)pivot / 3 * 0.5f;
        return new Bounds(new Vector3((0.5f - px) * mWidth, (0.5f - py) * mHeight, 0f), new Vector3(mWidth, mHeight, 0f));
    }
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public class UILabel : UIWidget, UnityStandIn.IScreenText
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [SerializeField] string mText = "";
    public Object ambigiousFont;
    public int fontSize = 16;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public int spacingY;
    public bool overflowEllipsis;
    public bool applyGradient;

    public string text
    {
        get { return mText; }
        set
        {
            if (mText == value) return;
            mText = value ?? "";
            MarkAsChanged();
        }
    }

    /// <summary>
    /// Returns fontSize as set, whereas NGUI reports the size the label is actually printed at,
    /// which ShrinkContent can make smaller.
    /// </summary>
    public int finalFontSize { get { return fontSize; } }

    string UnityStandIn.IScreenText.ScreenText { get { return mText; } }
}

public class UISprite : UIWidget, UnityStandIn.IScreenPicture
{
    public UIAtlas atlas;
    public string spriteName;
    public bool applyGradient;
    public bool autoResizeBoxCollider;

    public void SetDirty() { MarkAsChanged(); }

    /// <summary>
    /// Only raises onChange here, while NGUI's MakePixelPerfect also resizes the widget to the
    /// sprite's pixel size taken from its atlas.
    /// </summary>
    public void MakePixelPerfect() { MarkAsChanged(); }

    // A sprite named by the scene or the code, unless it or a widget above it is faded out.
    string UnityStandIn.IScreenPicture.ScreenPicture
    {
        get
        {
            for (UIRect r = this; r != null; r = r.parent)
                if (r.alpha <= 0f) return null;
            return string.IsNullOrEmpty(spriteName) ? null : UnityStandIn.ConsoleScreen.Picture(spriteName, color);
        }
    }
}

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    // No clipping: the panel covers the root's area.
    public float height
    {
        get
        {
            var root = GetComponentInParent<UIRoot>();
            return root != null ? root.activeHeight : Screen.height;
        }
    }

    public float width { get { return Screen.height > 0 ? height * Screen.width / Screen.height : height; } }
}

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;

    public int activeHeight { get { return manualHeight > 0 ? manualHeight : Screen.height; } }
}

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }

public class UIWidgetContainer : MonoBehaviour { }

public class UIGrid : UIWidgetContainer
{
    public bool repositionNow;
    float mCell = 100f;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // Active children, in the order they are laid out (top to bottom, then left to right).
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        var t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            var c = t.GetChild(i);
            if (c.gameObject.activeSelf) list.Add(c);
        }
        var order = new List<Transform>(list);
        // The list is always sorted by position here, whereas NGUI's UIGrid sorts only when its
        // sorting mode asks for it and by default keeps the hierarchy order.
        list.Sort((a, b) =>
        {
            int r = b.localPosition.y.CompareTo(a.localPosition.y);
            if (r == 0) r = a.localPosition.x.CompareTo(b.localPosition.x);
            return r != 0 ? r : order.IndexOf(a).CompareTo(order.IndexOf(b));
        });
        return list;
    }

    public virtual void Reposition()
    {
        ResetPosition(GetChildList());
    }

    /// <summary>
    /// Lays the children out in one column at a fixed 100-unit step, whereas NGUI's UIGrid places
    /// cells by its arrangement, cell width and height, and per-line limit.
    /// </summary>
    protected virtual void ResetPosition(List<Transform> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            var p = list[i].localPosition;
            list[i].localPosition = new Vector3(0f, -i * mCell, p.z);
        }
    }
}

public class UITable : UIWidgetContainer
{
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // One column: each active child below the previous one, spaced by its widget height.
    public void Reposition()
    {
        float y = 0f;
        var t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            var c = t.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            var p = c.localPosition;
            c.localPosition = new Vector3(p.x, y, p.z);
            var w = c.GetComponent<UIWidget>();
            y -= w != null ? w.height : 0f;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;

    // Nothing drags the content in the stand-in, so it is always at its start.
    public void ResetPosition() { }
}

public class UIScrollBar : UIWidgetContainer
{
    [SerializeField] float mValue;

    /// <summary>
    /// Setting the value calls nothing here, while NGUI's scroll bar runs its onChange callbacks
    /// when the value changes.
    /// </summary>
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIDragScrollView : MonoBehaviour { }
