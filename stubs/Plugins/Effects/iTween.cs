// Stand-in for iTween (path helpers): points on a Catmull-Rom path through the control points; DrawPath is an editor gizmo and draws nothing.
using UnityEngine;

public static class iTween
{
    public static void DrawPath(Transform[] path, Color color) { }

    // The point at fraction percent (0..1) of the smooth path through every control point, end to end.
    public static Vector3 PointOnPath(Transform[] path, float percent)
    {
        int n = path.Length;
        if (n == 1) return path[0].position;
        Vector3[] p = new Vector3[n + 2];
        for (int i = 0; i < n; i++) p[i + 1] = path[i].position;
        p[0] = p[1] + (p[1] - p[2]);
        p[n + 1] = p[n] + (p[n] - p[n - 1]);
        int sections = n - 1;
        int s = Mathf.Min(Mathf.FloorToInt(Mathf.Clamp01(percent) * sections), sections - 1);
        float u = Mathf.Clamp01(percent) * sections - s;
        Vector3 a = p[s], b = p[s + 1], c = p[s + 2], d = p[s + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
}
