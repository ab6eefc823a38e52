using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Gesture input of a QTE: while the panel shows a gesture hint, a drag is read as one of eight
/// swipe directions and checked against the QTE's GustureID ("Left", "UpRight", ...).
/// </summary>
public class QTEGestureHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private static readonly string[] directions = { "Right", "UpRight", "Up", "UpLeft", "Left", "DownLeft", "Down", "DownRight" };
    private Vector2 startPosition;

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPosition = eventData.position;
    }

    // Needed: the event system starts drags only on objects that handle them.
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        QTEPanel panel = GetComponentInParent<QTEPanel>();
        if (!panel.gustureParent.activeSelf)
        {
            return;
        }
        Vector2 move = eventData.position - startPosition;
        // 45° sectors around the eight directions, counter-clockwise from Right.
        int sector = Mathf.RoundToInt(Mathf.Atan2(move.y, move.x) * Mathf.Rad2Deg / 45f);
        panel.CheckQte(directions[(sector + 8) % 8]);
    }
}
