using UnityEngine;

/// <summary>
/// Grid that lays out only its active children, in child order, maxPerLine per row (0 = one row),
/// and then calls onReposition.
/// </summary>
public class UIGrid2 : MonoBehaviour
{
    public delegate void OnReposition();

    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;
    public OnReposition onReposition;

    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int x = maxPerLine > 0 ? index % maxPerLine : index;
            int y = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, 0f);
            index++;
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}
