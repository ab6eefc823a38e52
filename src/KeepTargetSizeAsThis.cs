/*
 * Holds a target RectTransform plus size and position offsets. The Rect property fetches this
 * object's own RectTransform on first access and then reuses the cached one.
 */
using UnityEngine;

public class KeepTargetSizeAsThis : MonoBehaviour
{
    [Header("需要与自身大小保持一致的目标")]
    [SerializeField]
    private RectTransform target;

    [Header("大小偏差")]
    [SerializeField]
    private Vector2 sizeOffset;

    [Header("位置偏差")]
    [SerializeField]
    private Vector2 offset;
    
    private RectTransform rect;
    public RectTransform Rect
    {
        get
        {
            // The plain null pattern check only tests the C# reference and does not use Unity's
            // overloaded null.
            if(rect is null)
            {
                rect = GetComponent<RectTransform>();
            }
            return rect;
        }
    }

    private void Start()
    {
        
    }
    private void Update()
    {
    }
}
