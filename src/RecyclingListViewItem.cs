using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for UI elements which are to be used as row elements in the RecyclingListView
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class RecyclingListViewItem : MonoBehaviour
{
    private RecyclingListView parentList;

    private int currentRow;//当前行下标，对应在数据列表里的第几个

    public RecyclingListView ParentList { get { return parentList; } }
    public int CurrentRow { get { return currentRow; } }

    private RectTransform rectTransform;
    /// <summary>
    /// The lazy lookup returns a value even before Awake has run, for example while the object is
    /// inactive.
    /// </summary>
    public RectTransform RectTransform
    {
        get
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }
            return rectTransform;
        }
    }

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }
    /// <summary>
    /// Called after the parentList creates/recycles a row element for the row.
    /// This is where you take data from a data model at some index (which is what row is) and put it into the UI elements
    /// </summary>
    public virtual void NotifyCurrentAssignment(RecyclingListView v, int row)
    {
        parentList = v;
        currentRow = row;
    }
}
