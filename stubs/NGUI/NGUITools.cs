// Stand-in for NGUI (NGUITools, RealTime): the helpers the screens call, and the frame time that ignores the time scale.
using UnityEngine;

public static class NGUITools
{
    // The topmost object above go (the UI root of its screen).
    public static GameObject GetRoot(GameObject go)
    {
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }

    // A new child of parent with a sprite from the atlas, drawn above the widgets already under parent.
    public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteName)
    {
        GameObject go = new GameObject("Sprite");
        go.layer = parent.layer;
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        int depth = -1;
        foreach (UIWidget w in parent.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.depth = depth + 1;
        return sprite;
    }

    // World positions of the screen's corners (bottom-left, top-left, top-right, bottom-right) one unit in front of the camera.
    public static Vector3[] GetWorldCorners(Camera cam)
    {
        Transform t = cam.transform;
        float h = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float w = h * Screen.width / Mathf.Max(1, Screen.height);
        Vector3 c = t.position + t.forward, r = t.right * w, u = t.up * h;
        return new Vector3[] { c - r - u, c - r + u, c + r + u, c + r - u };
    }

    // The first T already on go; unlike GetComponent it never adds one to a placeholder object.
    internal static T Find<T>(GameObject go)
    {
        T[] found = go.GetComponents<T>();
        return found.Length > 0 ? found[0] : default(T);
    }
}

public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
