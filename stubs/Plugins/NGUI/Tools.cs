// Stand-in for the NGUI plug-in: EventDelegate lists, NGUITools helpers, UICamera statics and Localization.language.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    // The entry stays in its list but does nothing more, and leaves the list at its next Execute.
    public void Clear() { mCallback = null; }

    // The same callback is not added twice; the existing entry is returned.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (var d in list)
            if (d != null && d.mCallback == callback) return d;
        var ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(d => d != null && d.mCallback == callback) > 0;
    }

    // Runs each entry once, in order; entries removed meanwhile are skipped.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray())
            if (d != null && d.mCallback != null && list.Contains(d)) d.mCallback();
        list.RemoveAll(d => d == null || d.mCallback == null);
    }
}

public static class NGUITools
{
    // A copy of the prefab under the parent, with a reset local transform and the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        Attach(parent, go);
        return go.AddComponent<T>();
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        var t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    // The children leave the parent at once and are destroyed at the end of the frame.
    public static void DestroyChildren(Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            var c = t.GetChild(i);
            c.parent = null;
            Object.Destroy(c.gameObject);
        }
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (var t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            var c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    public static void MarkParentAsChanged(GameObject go)
    {
        foreach (var r in go.GetComponentsInChildren<UIRect>()) r.ParentHasChanged();
    }

    public static Camera FindCameraForLayer(int layer)
    {
        var cam = Camera.main;
        return cam != null ? cam : Object.FindObjectOfType<Camera>();
    }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public static int currentTouchID = -1;
    public static KeyCode currentKey = KeyCode.None;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static VoidDelegate onDragStart;
    public static VectorDelegate onDrag;

    // The console types a whole text into a field at once, so no field keeps the keyboard focus.
    public static bool inputHasFocus { get { return false; } }

    public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }

    public static bool GetKeyUp(KeyCode key) { return Input.GetKeyUp(key); }
}

public static class Localization
{
    static string mLanguage = "English";

    public static string language
    {
        get { return mLanguage; }
        set { mLanguage = value; }
    }
}
