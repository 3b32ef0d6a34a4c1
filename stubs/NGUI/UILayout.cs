// Stand-in for NGUI (UIRoot, UIPanel, UIGrid, UIScrollView, UIAnchor): layout state and the arranging the screens rely on -
// the grid lays its children out in cells, the scroll view returns to its start, the anchor sticks to a side of its container.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

public class UIPanel : MonoBehaviour
{
    // Centre (x, y) and size (z, w) of the clipped area; an unclipped panel covers the 1280x720 screen.
    public Vector4 finalClipRegion = new Vector4(0f, 0f, 1280f, 720f);

    // Local edit: size of the content the panel's scroll view may travel over.
    public Vector2 UseFillRange { get; set; }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted;
    public bool hideInactive = true;
    public bool repositionNow;
    public OnReposition onReposition;

    void Start() { Reposition(); }

    void Update() { if (repositionNow) Reposition(); }

    // Places the (active) children cell by cell, by name order when sorted, maxPerLine cells per line (0: one line).
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        if (onReposition != null) onReposition();
    }
}

public class UIScrollView : MonoBehaviour
{
    Vector3 mStart;
    bool mHasStart;

    void Awake() { Remember(); }

    void Remember()
    {
        if (!mHasStart) { mStart = transform.localPosition; mHasStart = true; }
    }

    // Scrolls back to the start (the top-left of the content). Local edit: the argument asks for it at once; without
    // a spring animation both forms do that.
    public void ResetPosition(bool immediate = false)
    {
        Remember();
        transform.localPosition = mStart;
    }

    // No spring motion is simulated, so there is none to stop.
    public void DisableSpring() { }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public GameObject container;
    public Side side = Side.Center;

    void Start() { ChangeAnchor(); }

    // Local edit: places the object on its side of the (new) container - a widget's rectangle, or the screen for a root.
    public void ChangeAnchor()
    {
        if (container == null) return;
        UIWidget w = NGUITools.Find<UIWidget>(container);
        UIRoot root = NGUITools.Find<UIRoot>(container);
        float h = root != null ? root.manualHeight : 720f;
        Vector2 size = w != null ? new Vector2(w.width, w.height) : new Vector2(h * Screen.width / Mathf.Max(1, Screen.height), h);
        int sx = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? -1
            : side == Side.TopRight || side == Side.Right || side == Side.BottomRight ? 1 : 0;
        int sy = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? -1
            : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1 : 0;
        transform.position = container.transform.TransformPoint(new Vector3(sx * size.x * 0.5f, sy * size.y * 0.5f, 0f));
    }
}
