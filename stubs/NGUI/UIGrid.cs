// Stand-in for NGUI's layout containers: UIGrid and UITable (children placed in rows/columns), UIScrollView.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    // Cells per line; 0 = one line.
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    public bool repositionNow { get; set; }

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // Places the (active) children cell by cell from the grid's origin, in child order.
    public virtual void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform t in Children(transform, hideInactive))
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }

    internal static List<Transform> Children(Transform parent, bool activeOnly)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (!activeOnly || t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }
}

public class UITable : UIWidgetContainer
{
    // Children per row; 0 = one column.
    public int columns;
    public Vector2 padding = Vector2.zero;
    public float cellWidth = 200f;
    public float cellHeight = 100f;
    public bool hideInactive = true;

    public bool repositionNow { get; set; }

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // No widget bounds here: every cell is cellWidth x cellHeight plus padding.
    public void Reposition()
    {
        int i = 0;
        foreach (Transform t in UIGrid.Children(transform, hideInactive))
        {
            int col = columns > 0 ? i % columns : 0;
            int row = columns > 0 ? i / columns : i;
            t.localPosition = new Vector3(col * (cellWidth + padding.x * 2f), -row * (cellHeight + padding.y * 2f), t.localPosition.z);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    // The view has no clipping or drag here: its content stays where it is.
    public void ResetPosition() { }
}
