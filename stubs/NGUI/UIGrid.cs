// Part of the stand-in for NGUI: UIGrid, which lays its children out in rows and columns.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the child objects on a grid of cells (cellWidth by cellHeight), maxPerLine to a line
/// (0: one line), lines running down (Horizontal) or columns running right (Vertical). Done at
/// Start and on the update after repositionNow is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Children in order of name rather than of the hierarchy.</summary>
    public bool sorted = false;
    /// <summary>Inactive children take no cell.</summary>
    public bool hideInactive = true;
    public bool repositionNow = false;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        if (sorted)
        {
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }

        int x = 0;
        int y = 0;
        foreach (Transform child in children)
        {
            float depth = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
