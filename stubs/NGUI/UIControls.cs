// Stand-in for NGUI (UIToggle, UIInput, UIPopupList, UIProgressBar, UISlider, UIScrollBar): controls holding their value;
// changes raise the onChange lists (with the static `current` set), a click flips a toggle.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> sActive = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    // Before Start a value only sets the starting state. In a group the checked toggle can't be unchecked
    // this way: checking another one does that.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value) Set(value);
        }
    }

    // Local edit: unchecks the toggle even when it is the checked one of its group.
    public void CancelSelect()
    {
        if (!mStarted) startsActive = false; else Set(false);
    }

    void OnEnable() { sActive.Add(this); }
    void OnDisable() { sActive.Remove(this); }

    void Start()
    {
        mStarted = true;
        if (startsActive) Set(true);
    }

    void OnClick() { if (enabled) value = !value; }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (UIToggle t in sActive.ToArray())
                if (t != this && t.group == group && t.mStarted) t.Set(false);
        mIsActive = state;
        UIToggle prev = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = prev; }
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string mValue = "";
    string mDefaultText = "";

    // The label shows the value, or the default text while the value is empty.
    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            Raise(onChange);
        }
    }

    public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

    // What pressing Enter in the field does.
    public void Submit() { Raise(onSubmit); }

    void UpdateLabel() { if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText; }

    void Raise(List<EventDelegate> list)
    {
        UIInput prev = current;
        current = this;
        try { EventDelegate.Execute(list); }
        finally { current = prev; }
    }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelected;

    public string value
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            mSelected = value;
            UIPopupList prev = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = prev; }
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }
