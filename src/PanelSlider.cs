/*
 * Coordinates slide transitions between panels through static state shared by every instance. An
 * enabled panel slides in from its slideInDirection side to the anchored origin, and the panel
 * that was active before slides out to the opposite side. Until at least one instance has run
 * Start, an enable only records the current panel. Positions assume a 2560 by 1440 reference
 * layout, and tweens run linearly over slideDuration.
 */
using UnityEngine;
using DG.Tweening;

public class PanelSlider : MonoBehaviour
{
    /// <summary>
    /// Static, so every PanelSlider reads and writes the same current panel, count and duration.
    /// </summary>
    public static GameObject currentActivePanel = null;
    public static int activePanelCount = 0;
    public static float slideDuration = 0.5f;
    public enum SlideDirection { Left, Right, Up, Down }

    public SlideDirection slideInDirection = SlideDirection.Right;
    private RectTransform rectTransform; 
    private Vector2 offScreenPosition;   
    private Vector2 onScreenPosition;    
    private bool isAnimating = false;

    // Start is called before the first frame update.
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        onScreenPosition = new Vector2(0f, 0f);
        // Counted in Start, which runs after the first OnEnable. So in a scene with no started
        // sliders, the first panel enabled just appears in place without sliding.
        activePanelCount++;
    }
    
    void OnEnable()
    {
        // Enabling again while the slide-in tween is still running is ignored, and
        // currentActivePanel stays as it was.
        if (isAnimating)
        {
            return;
        }
        
        if (activePanelCount < 1)
        {
            currentActivePanel = transform.gameObject;
            return;
        }
        
        Debug.Log(name + " slide in");
        
        if (currentActivePanel != null && currentActivePanel != transform.gameObject)
        {
            Debug.Log(name + " former slide out");
            // The outgoing panel leaves toward the side opposite this panel's entry, so entering
            // from Right pushes the old one out to the Left.
            currentActivePanel.GetComponent<PanelSlider>().SlideOut(GetOffPos());
        }
        
        SlideIn();
        currentActivePanel = transform.gameObject;
    }

    void OnDestroy()
    {
        // Keeps the shared count in step with started instances and drops a reference to a
        // destroyed current panel.
        activePanelCount--;
        if (currentActivePanel == transform.gameObject)
        {
            currentActivePanel = null;
        }
    }

    /// <summary>
    /// The off-screen point is one full reference width or height from the on-screen position,
    /// along the chosen side's axis.
    /// </summary>
    private void CalculateOffScreenPosition(SlideDirection outDir)
    {
        float width = 2560f;
        float height = 1440f;
        
        switch (outDir)
        {
            case SlideDirection.Left:
                offScreenPosition = new Vector2(-width, onScreenPosition.y);
                break;
            case SlideDirection.Right:
                offScreenPosition = new Vector2(width, onScreenPosition.y);
                break;
            case SlideDirection.Up:
                offScreenPosition = new Vector2(onScreenPosition.x, height);
                break;
            case SlideDirection.Down:
                offScreenPosition = new Vector2(onScreenPosition.x, -height);
                break;
        }
    }
    
    private SlideDirection GetOffPos()
    {
        switch (slideInDirection)
            {
                case SlideDirection.Left:
                    return SlideDirection.Right;
                case SlideDirection.Right:
                    return SlideDirection.Left;
                case SlideDirection.Up:
                    return SlideDirection.Down;
                case SlideDirection.Down:
                    return SlideDirection.Up;
                default:
                    return SlideDirection.Left;
            }
    }

    public void SlideIn()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        
        CalculateOffScreenPosition(slideInDirection);
        
        // Snaps to the edge before tweening, so each slide-in starts off screen wherever the panel
        // was.
        rectTransform.anchoredPosition = offScreenPosition;
        
        isAnimating = true;
        rectTransform.DOAnchorPos(onScreenPosition, slideDuration).SetEase(Ease.Linear).OnComplete(() => {
            isAnimating = false;
        });
    }

    /// <summary>
    /// Slides from wherever the panel is now, and uses the rectTransform cached in Start or
    /// SlideIn.
    /// </summary>
    public void SlideOut(SlideDirection outDir)
    {
        CalculateOffScreenPosition(outDir);
        rectTransform.DOAnchorPos(offScreenPosition, slideDuration).SetEase(Ease.Linear);
    }
}
