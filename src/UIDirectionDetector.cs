/*
 * Classifies a drag into one of four swipe directions and broadcasts it as "RefreshPhonePanel".
 * The begin and drag events record the start and latest pointer positions, and the end event
 * compares them.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class UIDirectionDetector : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private Vector2 dragStartPosition;
    private Vector2 dragEndPosition;
    private bool isVertical;

    // 开始拖拽事件
    public void OnBeginDrag(PointerEventData eventData)
    {
        dragStartPosition = eventData.position;
    }

    // 拖拽过程
    public void OnDrag(PointerEventData eventData)
    {
        dragEndPosition = eventData.position;
    }

    // 拖拽结束事件
    public void OnEndDrag(PointerEventData eventData)
    {
        float dx = dragEndPosition.x - dragStartPosition.x;
        float dy = dragEndPosition.y - dragStartPosition.y;
        // The larger axis wins and ties count as horizontal; for example, dx 30 with dy -50 sends
        // Down, and a zero-length drag sends Right.
        isVertical = Mathf.Abs(dy) > Mathf.Abs(dx);

        if (isVertical)
        {
            if (dy < 0)
            {
                MessageCenter.SendMessage("RefreshPhonePanel",SwipeDirection.Down);
            }
            else
            {
                MessageCenter.SendMessage("RefreshPhonePanel",SwipeDirection.Up);
            }
        }
        else
        {
            if (dx < 0)
            {
                MessageCenter.SendMessage("RefreshPhonePanel",SwipeDirection.Left);
            }
            else
            {
                MessageCenter.SendMessage("RefreshPhonePanel",SwipeDirection.Right);
            }
        }
    }
}
