/*
 * Scrolls a horizontal ScrollRect on its own while the pointer hovers inside edge zones near its
 * left or right side. Pointer enter and exit set a flag. While the flag is set, Update converts
 * the mouse to local coordinates through the UI camera and nudges the normalized scroll position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ArchiveCharacterScrollView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Width of the right-hand zone in local units, measured inward from the right edge.
    /// </summary>
    [SerializeField]
    private float rightEdge;

    /// <summary>
    /// Width of the left-hand zone in local units, measured inward from the left edge.
    /// </summary>
    [SerializeField]
    private float leftEdge;

    [SerializeField]
    private float scrollSpeed = 0.01f;

    private ScrollRect scrollRect;
    private RectTransform scrollRectTransform;

    private bool isPointerOver;

    private void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();

        scrollRectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (isPointerOver)
        {
            Vector2 localPoint = GetLocalMousePosition(Input.mousePosition);
            CheckMousePosition(localPoint);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isPointerOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerOver = false;
    }


    private Vector2 GetLocalMousePosition(Vector2 screenPosition)
    {
        Vector2 localPosition;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(scrollRectTransform, screenPosition, SUIFW.UIManager.Instance.UICameraNode, out localPosition))
        {
            return localPosition;
        }
        else
        {
            // On a failed conversion the point falls back to the center, which is outside both
            // edge zones unless a zone reaches the middle.
            return Vector2.zero;
        }
    }

    private void CheckMousePosition(Vector2 localMousePosition)
    {
        // Local x is taken as measured from the rect's center, so half the width is the right
        // edge. Example: width 1000, rightEdge 100, mouse at x=450 gives 500-100-450 = -50, which
        // is 50 units into the zone.
        float distanceFromRight = scrollRectTransform.rect.width / 2 - rightEdge - localMousePosition.x;
        float distanceFromLeft = localMousePosition.x + scrollRectTransform.rect.width / 2 - leftEdge;
        float scollDistance=scrollRectTransform.rect.width;
        // The right zone is checked first, so if the zones overlap, the right one wins.
        if (distanceFromRight < 0)
        {
            // The lerp moves the position by scrollSpeed times depth into the zone divided by the
            // width. For the example above that is 0.01 × 50/1000 = 0.0005 per frame.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, scrollRect.horizontalNormalizedPosition + scrollSpeed, Mathf.Abs(distanceFromRight) / scollDistance);
        }
        else if (distanceFromLeft < 0)
        {
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, scrollRect.horizontalNormalizedPosition - scrollSpeed, Mathf.Abs(distanceFromLeft) / scollDistance);
        }
    }
}
