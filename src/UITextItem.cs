/*
 * Animates one pop-up text item. It starts 200 units up at zero alpha, rises to 438 while fading
 * in over 0.75 s, then fades out and hands itself back through UIManager.RecycleUIText. Both Init
 * overloads run the same sequence; one takes the text by language id.
 */
using DG.Tweening;
using SUIFW;
using TMPro;
using UnityEngine;

public class UITextItem : MonoBehaviour
{
    [SerializeField]private TMP_Text uiText;
    private RectTransform rootRect;
    private CanvasGroup canvasGroup;
    private void Awake()
    {
        rootRect = transform.GetComponent<RectTransform>();
        canvasGroup = transform.GetComponent<CanvasGroup>();
    }

    public void Init(int languageId,int waitTipCount)
    {
        uiText.text = LocalizationMgr.GetWordByDirect(languageId);
        rootRect.localScale = Vector3.one;
        canvasGroup.alpha = 0;
        rootRect.localPosition = Vector3.up * 200;
        // Each tip beyond the first adds 0.4 s of delay. For example, waitTipCount 3 gives c 0.8,
        // a fade-in ending at 1.55 s and a fade-out from 2.675 s to 3.05 s.
        waitTipCount = (waitTipCount-1<0?0:waitTipCount-1);
        float c = waitTipCount * 0.4f;
        float t = 0.75f;
        // SetUpdate(true) runs these tweens on unscaled time, so they still play while
        // Time.timeScale is 0.
        rootRect.DOLocalMove(Vector3.up * 438, t, false).SetUpdate(true).SetDelay(c);
        canvasGroup.DOFade(1, t).SetUpdate(true).SetDelay(c);
        canvasGroup.DOFade(0, t*0.5f).SetUpdate(true).SetDelay(c+2.5f*t).OnComplete(()=>
        {
            UIManager.Instance.RecycleUIText(this);
        });
    }
    public void Init(string str,int waitTipCount)
    {
        uiText.text = str;
        rootRect.localScale = Vector3.one;
        canvasGroup.alpha = 0;
        rootRect.localPosition = Vector3.up * 200;
        waitTipCount = (waitTipCount-1<0?0:waitTipCount-1);
        float c = waitTipCount * 0.4f;
        float t = 0.75f;
        rootRect.DOLocalMove(Vector3.up * 438, t, false).SetUpdate(true).SetDelay(c);
        canvasGroup.DOFade(1, t).SetUpdate(true).SetDelay(c);
        canvasGroup.DOFade(0, t*0.5f).SetUpdate(true).SetDelay(c+2.5f*t).OnComplete(()=>
        {
            UIManager.Instance.RecycleUIText(this);
        });
    }
}
