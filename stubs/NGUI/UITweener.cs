// Stand-in for NGUI (UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha, TweenHeight, TweenTransform): linear tweens
// advanced by the unscaled frame time while enabled; a one-shot tween disables itself at its end and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    int mDirection = 1;

    void Update()
    {
        // This stub always advances by RealTime.deltaTime, linearly, with no delay and no
        // animation curve. NGUI's UITweener uses Time.deltaTime unless ignoreTimeScale is set,
        // waits out its delay, and samples its animationCurve.
        mFactor += (duration > 0f ? RealTime.deltaTime / duration : 1f) * mDirection;
        bool done = false;
        if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1; }
        }
        else if (mFactor >= 1f || mFactor <= 0f) { mFactor = Mathf.Clamp01(mFactor); done = true; }
        OnUpdate(mFactor);
        if (!done) return;
        enabled = false;
        UITweener prev = current;
        current = this;
        try { EventDelegate.Execute(onFinished); }
        finally { current = prev; }
    }

    // Back to the start of the current direction, without playing.
    public void ResetToBeginning()
    {
        mFactor = mDirection < 0 ? 1f : 0f;
        OnUpdate(mFactor);
    }

    public void PlayForward() { mDirection = 1; enabled = true; }
    public void PlayReverse() { mDirection = -1; enabled = true; }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void OnUpdate(float f)
    {
        UIWidget w = NGUITools.Find<UIWidget>(gameObject);
        if (w != null) w.alpha = Mathf.Lerp(from, to, f);
    }
}

public class TweenHeight : UITweener
{
    public int from = 100, to = 100;
    protected override void OnUpdate(float f)
    {
        UIWidget w = NGUITools.Find<UIWidget>(gameObject);
        if (w != null) w.height = Mathf.RoundToInt(Mathf.Lerp(from, to, f));
    }
}

// Moves between two transforms (from: where the object was first sampled, when not set).
public class TweenTransform : UITweener
{
    public Transform from, to;
    Vector3 mPos, mScale;
    Quaternion mRot;
    bool mHasStart;

    protected override void OnUpdate(float f)
    {
        if (to == null) return;
        if (!mHasStart) { mPos = transform.position; mRot = transform.rotation; mScale = transform.localScale; mHasStart = true; }
        transform.position = Vector3.Lerp(from != null ? from.position : mPos, to.position, f);
        transform.rotation = Quaternion.Slerp(from != null ? from.rotation : mRot, to.rotation, f);
        transform.localScale = Vector3.Lerp(from != null ? from.localScale : mScale, to.localScale, f);
    }
}
