// The customised list view the phone contacts use: one row per data index built from a child template (all rows made, none recycled).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list of rows made from ChildObj under the scroll view's content, bound through ItemCallback.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class RecyclingListView : MonoBehaviour
{
    public enum ScrollPosType { Center }

    public RecyclingListViewItem ChildObj;
    public Action<RecyclingListViewItem, int> ItemCallback;

    private readonly List<RecyclingListViewItem> rows = new List<RecyclingListViewItem>();
    private int rowCount;

    /// <summary>
    /// Setting the count rebinds every row: NotifyCurrentAssignment, then ItemCallback.
    /// </summary>
    public int RowCount
    {
        get
        {
            return rowCount;
        }
        set
        {
            rowCount = value;
            RectTransform content = Content;
            while (rows.Count < rowCount)
            {
                rows.Add(Instantiate(ChildObj, content));
            }
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].gameObject.SetActive(i < rowCount);
                if (i >= rowCount)
                {
                    continue;
                }
                rows[i].RectTransform.anchoredPosition = new Vector2(0, -i * RowHeight);
                rows[i].NotifyCurrentAssignment(this, i);
                ItemCallback?.Invoke(rows[i], i);
            }
            content.sizeDelta = new Vector2(content.sizeDelta.x, rowCount * RowHeight);
        }
    }

    private float RowHeight
    {
        get
        {
            return Math.Max(1f, ChildObj.RectTransform.sizeDelta.y);
        }
    }

    /// <summary>
    /// Rows hang down from the content; its anchoredPosition.y is the scroll offset, so offset
    /// i * RowHeight centres row i.
    /// </summary>
    private RectTransform Content
    {
        get
        {
            ScrollRect scroll = GetComponent<ScrollRect>();
            if (scroll.content == null)
            {
                GameObject go = new GameObject("Content");
                scroll.content = go.AddComponent<RectTransform>();
                go.transform.SetParent(transform, false);
            }
            return scroll.content;
        }
    }

    private void Awake()
    {
        if (ChildObj != null)
        {
            ChildObj.gameObject.SetActive(false);
        }
    }

    public void ScrollToRowImmediately(int row, ScrollPosType posType)
    {
        RectTransform content = Content;
        content.anchoredPosition = new Vector2(content.anchoredPosition.x, row * RowHeight);
    }

    /// <summary>
    /// The row nearest the centre of the view.
    /// </summary>
    public int SliderOverToRow()
    {
        return Math.Max(0, Math.Min(rowCount - 1, (int)Math.Round(Content.anchoredPosition.y / RowHeight)));
    }
}
