// Stand-in for NGUI's layout pieces (BetterList, UIGrid, UIScrollView, UIWrapContent, here NGUI-prefixed): a grid lays out its children in cells; a wrap content re-binds its rows to data indexes through onChange.
using System.Collections.Generic;
using UnityEngine;

public class NGUIBetterList<T>
{
    public T[] buffer = new T[0];
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (size == buffer.Length) System.Array.Resize(ref buffer, System.Math.Max(8, buffer.Length * 2));
        buffer[size++] = item;
    }

    public void Clear()
    {
        buffer = new T[0];
        size = 0;
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; i++) yield return buffer[i];
    }
}

public class NGUIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row before starting the next one (0: one row).</summary>
    public int maxPerLine = 0;
    public bool hideInactive = true;

    /// <summary>The children the grid lays out (the active ones unless hideInactive is off), in child order.</summary>
    public NGUIBetterList<Transform> GetChildList()
    {
        NGUIBetterList<Transform> list = new NGUIBetterList<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }

    public void Reposition()
    {
        NGUIBetterList<Transform> list = GetChildList();
        for (int i = 0; i < list.size; i++)
        {
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            Vector3 p = list[i].localPosition;
            list[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, p.z);
        }
    }
}

public class NGUIScrollView : MonoBehaviour
{
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    /// <summary>Set when the content wraps around (rows are re-used) instead of ending.</summary>
    public bool wrap;
}

public class NGUIWrapContent : MonoBehaviour
{
    public delegate void OnChange(Transform item, int realIndex);

    /// <summary>Called when a row is re-bound to another data index.</summary>
    public OnChange onChange;
    /// <summary>The highest data index rows may show.</summary>
    public int Max;
    /// <summary>Whether scrolling re-binds rows (on only when there is more data than rows).</summary>
    public bool canWarp;
    public int itemSize = 100;
    public bool horizontal;

    private readonly NGUIBetterList<Transform> mChildren = new NGUIBetterList<Transform>();

    public NGUIBetterList<Transform> Children
    {
        get { return mChildren; }
    }

    /// <summary>Takes the rows (all children) in order along the scroll axis and lines them up itemSize apart.</summary>
    public void SortBasedOnScrollMovement()
    {
        List<Transform> rows = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) rows.Add(transform.GetChild(i));
        rows.Sort(delegate (Transform a, Transform b)
        {
            return horizontal ? a.localPosition.x.CompareTo(b.localPosition.x) : b.localPosition.y.CompareTo(a.localPosition.y);
        });
        mChildren.Clear();
        for (int i = 0; i < rows.Count; i++)
        {
            mChildren.Add(rows[i]);
            rows[i].localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
        }
    }

    /// <summary>The drag: scrolls so the first row shows data index <paramref name="firstIndex"/> (kept within 0..Max),
    /// re-binding every row through onChange. Does nothing unless canWarp.</summary>
    public void ScrollTo(int firstIndex)
    {
        if (!canWarp || mChildren.size == 0) return;
        int first = Mathf.Clamp(firstIndex, 0, Mathf.Max(0, Max - mChildren.size + 1));
        for (int i = 0; i < mChildren.size; i++)
        {
            if (onChange != null) onChange(mChildren[i], first + i);
        }
    }
}
