// Stand-in for NGUI (UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIAtlas, UISpriteData): widgets hold the state the
// screens set and read (size, colour, depth, sprite, texture, text); nothing is drawn. Label sizes come from NGUIText's metrics.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Pivot pivot = Pivot.Center;
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UIBasicSprite : UIWidget
{
    float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName = "";
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UILabel : UIWidget
{
    string mText = "";
    public int fontSize = 16;
    public int spacingY;
    public Font trueTypeFont;

    public string text { get { return mText; } set { mText = value ?? ""; } }

    // The text as printed: wrapped to the width, cut to the lines that fit the height.
    public string processedText { get { string s; Wrap(mText, out s, height); return s; } }

    public Vector2 printedSize { get { return NGUIText.Size(NGUIText.Lines(processedText, width, fontSize), fontSize, spacingY); } }

    // Wraps text to the label's width; final keeps the lines that fit into height. False when some did not fit.
    public bool Wrap(string text, out string final, int height)
    {
        List<string> lines = NGUIText.Lines(text, width, fontSize);
        int n = 0;
        while (n < lines.Count && NGUIText.Size(lines.GetRange(0, n + 1), fontSize, spacingY).y <= height) n++;
        final = string.Join("\n", lines.GetRange(0, n).ToArray());
        return n == lines.Count;
    }
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}
