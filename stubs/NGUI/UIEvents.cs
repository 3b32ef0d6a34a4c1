// Stand-in for NGUI (UICamera, UIEventListener, UIEventTrigger, UIButtonColor, UIButton): input reaches objects as messages
// (OnClick, OnPress...) sent by UICamera.Notify; the components here turn them into delegates and EventDelegate lists.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static GameObject mTouched;
    // The object under the finger, while it is down (Input); the player sets it when it puts the finger on a widget.
    public static GameObject hoveredObject { get { return Input.touchCount > 0 ? mTouched : null; } set { mTouched = value; } }
    public static GameObject selectedObject;
    public static bool inputHasFocus;

    // Sends funcName(obj) to every script on go, as NGUI does for a touch: UIEventListener, UIButton, UIToggle and the
    // screens' own OnClick methods receive it. Like a raycast, it skips inactive objects and ones whose collider is off.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        Collider col = NGUITools.Find<Collider>(go);
        if (col != null && !col.enabled) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

// Tints the object's widget: its own colour when enabled, disabledColor when not, pressed while held.
public class UIButtonColor : MonoBehaviour
{
    public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);
    public Color disabledColor = Color.grey;
    // Local edit: false stops the pressed tint; UpdateColor still applies the enabled/disabled colour.
    public bool useColor = true;

    UIWidget mWidget;
    Color mDefault;

    UIWidget Target()
    {
        if (mWidget == null && (mWidget = NGUITools.Find<UIWidget>(gameObject)) != null) mDefault = mWidget.color;
        return mWidget;
    }

    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        if (Target() != null) mWidget.color = shouldBeEnabled ? mDefault : disabledColor;
    }

    void OnPress(bool isPressed)
    {
        if (useColor && enabled && Target() != null) mWidget.color = isPressed ? pressed : mDefault;
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // Enabled means the script is on and its collider (if any) takes touches.
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = NGUITools.Find<Collider>(gameObject);
            return col == null || col.enabled;
        }
        set
        {
            Collider col = NGUITools.Find<Collider>(gameObject);
            if (col != null) col.enabled = value; else enabled = value;
            UpdateColor(value, false);
        }
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}
