// Stand-in for NGUI (UISpriteAnimation, TypewriterEffect): frame-by-frame sprite animation over the atlas sprites named
// namePrefix..., and text typed into a label a few characters per second.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;

    UISprite mSprite;
    List<string> mNames;
    float mDelta;
    int mIndex;
    bool mActive = true;

    List<string> Frames()
    {
        if (mNames != null) return mNames;
        mNames = new List<string>();
        mSprite = NGUITools.Find<UISprite>(gameObject);
        if (mSprite != null && mSprite.atlas != null)
            foreach (UISpriteData s in mSprite.atlas.spriteList) if (s.name.StartsWith(namePrefix)) mNames.Add(s.name);
        mNames.Sort(string.CompareOrdinal);
        return mNames;
    }

    void Update()
    {
        if (!mActive || Frames().Count < 2 || framesPerSecond <= 0) return;
        mDelta += RealTime.deltaTime;
        float rate = 1f / framesPerSecond;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mNames.Count) { mIndex = 0; mActive = loop; }
            if (mActive) mSprite.spriteName = mNames[mIndex];
        }
    }

    // Local edit: plays the animation again from its first frame.
    public void Reset()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        if (Frames().Count > 0) mSprite.spriteName = mNames[0];
    }
}

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    // Local edit: called once the whole text is shown; the effect then removes itself.
    public System.Action next;

    UILabel mLabel;
    string mText = "";
    int mOffset;
    float mChars;

    // Local edit: types this text into the label from its first character.
    public void SetText(string text)
    {
        mText = text ?? "";
        mOffset = 0;
        mChars = 0f;
        mLabel = NGUITools.Find<UILabel>(gameObject);
        if (mLabel != null) mLabel.text = "";
    }

    void Update()
    {
        if (mLabel == null) return;
        mChars += RealTime.deltaTime * charsPerSecond;
        while (mChars >= 1f && mOffset < mText.Length) { mOffset++; mChars -= 1f; }
        mLabel.text = mText.Substring(0, mOffset);
        if (mOffset < mText.Length) return;
        mLabel = null;
        Destroy(this);
        if (next != null) next();
    }
}
