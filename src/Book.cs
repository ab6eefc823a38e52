using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The achievement book: a spread shows page currentPage - 1 on the left and currentPage on the
/// right (backgrounds outside the pages). Hovering a page button or dragging lifts a page; released
/// after a drag of flipDistance it turns, sending "OnStartFlip" and then "OnBookPageChange" with
/// the new page.
/// </summary>
public class Book : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Sprite[] bookPages;
    public Sprite leftBackground;
    public Sprite rightBackground;
    public Image LeftNext;
    public Image RightNext;
    public int currentPage;
    public bool interactable = true;
    public float flipDistance = 300f;
    public float flipTime = 0.5f;
    // 1 while the right page is lifted (turns forward), -1 for the left page, 0 for none.
    private int liftedPage;
    private float dragStartX;
    private float pull;

    private void Awake()
    {
        MonoSingleton<GlobalManager>.Instance.achievementManager.book = this;
    }

    private void OnDisable()
    {
        // A flip cut short by closing the panel must not leave the book locked.
        interactable = true;
    }

    public void OnRightPageHighlight()
    {
        liftedPage = interactable && currentPage < bookPages.Length ? 1 : 0;
    }

    public void OnLeftPageHighlight()
    {
        liftedPage = interactable && currentPage >= 2 ? -1 : 0;
    }

    public void ReleasePage()
    {
        if (liftedPage != 0 && Mathf.Abs(pull) >= flipDistance)
        {
            StartCoroutine(Flip(currentPage + 2 * liftedPage));
        }
        liftedPage = 0;
        pull = 0;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragStartX = eventData.position.x;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Pulling to the left lifts the right page, pulling to the right the left page.
        pull = dragStartX - eventData.position.x;
        if (pull > 0)
        {
            OnRightPageHighlight();
        }
        else
        {
            OnLeftPageHighlight();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ReleasePage();
    }

    private IEnumerator Flip(int targetPage)
    {
        interactable = false;
        MessageCenter.SendMessage("OnStartFlip");
        // The page under the turning one shows at once; the other side when the page lands.
        ShowSpread(targetPage, targetPage < currentPage, targetPage > currentPage);
        yield return new WaitForSecondsRealtime(flipTime);
        currentPage = targetPage;
        ShowSpread(currentPage, true, true);
        interactable = true;
        MessageCenter.SendMessage("OnBookPageChange", currentPage);
    }

    private void ShowSpread(int page, bool left, bool right)
    {
        bool inBook = page < bookPages.Length;
        if (left)
        {
            LeftNext.sprite = inBook && page > 0 ? bookPages[page - 1] : leftBackground;
        }
        if (right)
        {
            RightNext.sprite = inBook ? bookPages[page] : rightBackground;
        }
    }
}
