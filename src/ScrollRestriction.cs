/*
 * Locks a ScrollRect to a single axis based on the last press-and-release of the primary mouse
 * button, comparing horizontal against vertical travel. The ScrollRect keeps its own axis settings
 * until the first release.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRestriction : MonoBehaviour
{
    public ScrollRect scrollRect;
    private Vector2 startMousePos;
    bool isHorizontalScrolling = true;
    bool wasHorizontalScrolling = true;

    void Start()
    {
        if (scrollRect != null)
        {
            scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        }
    }

    void OnScrollValueChanged(Vector2 value)
    {
    }

    void Update()
    {
        // 检查是否有鼠标拖动
        if (Input.GetMouseButtonDown(0))
        {
            // 记录鼠标按下时的位置
            startMousePos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // 记录鼠标释放时的位置
            Vector2 endMousePos = Input.mousePosition;

            // 计算水平和垂直方向上的移动距离
            float horizontalMovement = Mathf.Abs(endMousePos.x - startMousePos.x);
            // The choice is made on release, so it applies from the next drag; ties, including a
            // click without movement, give vertical scrolling.
            float verticalMovement = Mathf.Abs(endMousePos.y - startMousePos.y);

            // 根据移动距离来判断滚动方向
            if (horizontalMovement > verticalMovement)
            {
                scrollRect.vertical = false;
                scrollRect.horizontal = true;
            }
            else
            {
                scrollRect.vertical = true;
                scrollRect.horizontal = false;
            }
        }
    }
}
