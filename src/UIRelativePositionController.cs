/*
 * Places targetElement next to referenceElement by writing its anchoredPosition, once in Start and
 * again on each AdjustPosition or UpdatePosition call. Anchored positions and rect sizes are added
 * directly, so the two elements are treated as sharing one coordinate space.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UIRelativePositionController : MonoBehaviour
{
    public RectTransform targetElement;
    public RectTransform referenceElement; 
    public Vector2 offset; 
    public bool adjustWithWidth = true;
    public enum PositionRelativeTo { Left, Right, Above, Below }
    public PositionRelativeTo relativePosition;

    private RectTransform rectTransform;
    
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        AdjustPosition();
    }
    
    void Update() { } 
    
    public void AdjustPosition()
    {
        if (targetElement == null || referenceElement == null) return;
        
        // This local holds the reference width, or 0 when the flag is off. Above and Below use
        // half of this same width as their vertical gap.
        float adjustWithWidth = this.adjustWithWidth ? referenceElement.rect.width : 0;
        
        switch (relativePosition)
        {
            case PositionRelativeTo.Left:
                // Example: a reference at x = 100 with width 200, a target 80 wide and offset.x =
                // 10 gives 100 - 200 - 40 - 10 = -150. On every side, offset along the gap axis
                // pushes the target further from the reference.
                targetElement.anchoredPosition = new Vector2(
                    referenceElement.anchoredPosition.x - adjustWithWidth - targetElement.rect.width / 2 - offset.x,
                    referenceElement.anchoredPosition.y + offset.y);
                break;

            case PositionRelativeTo.Right:
                targetElement.anchoredPosition = new Vector2(
                    referenceElement.anchoredPosition.x + adjustWithWidth + targetElement.rect.width / 2 + offset.x,
                    referenceElement.anchoredPosition.y + offset.y);
                break;

            case PositionRelativeTo.Above:
                targetElement.anchoredPosition = new Vector2(
                    referenceElement.anchoredPosition.x + offset.x,
                    referenceElement.anchoredPosition.y + adjustWithWidth / 2 + targetElement.rect.height / 2 + offset.y);
                break;

            case PositionRelativeTo.Below:
                targetElement.anchoredPosition = new Vector2(
                    referenceElement.anchoredPosition.x + offset.x,
                    referenceElement.anchoredPosition.y - adjustWithWidth / 2 - targetElement.rect.height / 2 - offset.y);
                break;
        }
    }
    
    /// <summary>
    /// Same as AdjustPosition, for callers that re-run placement after either element's size or
    /// position changes.
    /// </summary>
    public void UpdatePosition()
    {
        AdjustPosition();
    }
}
