/*
 * Drives a UI power meter. A pointer image slides at constant speed between bottomPosition and
 * topPosition and back, looping until StopMove kills the tween. Its y position at that moment is
 * graded against three heights. On Start, the two perfect-band marker images are dropped at random
 * heights inside their own range rectangles, so the perfect window moves from round to round.
 * StartMove should run before CheckStrengthResult for the reading to reflect a swing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FootBallStrengthBar : MonoBehaviour
{
    [Header("力量条指针")]
    [SerializeField]
    private Image strengthPointer;
    [Header("顶部位置")]
    [SerializeField]
    private RectTransform topPosition; 
    [Header("过大力量下限")]
    [SerializeField]
    private RectTransform tooHighPositionBottom; 
    [Header("完美力量上限范围")]
    [SerializeField]
    private RectTransform perfectPositionTop; 
    [Header("完美力量下限范围")]
    [SerializeField]
    private RectTransform perfectPositionBottom; 
    [Header("底部位置")]
    [SerializeField] 
    private RectTransform bottomPosition;
    [Header("从一端移动到另一端的时间")]
    [SerializeField] 
    private float moveTime = 2f;
    [Header("完美力量上界")]
    [SerializeField]
    private Image perfectStrengthTop;
    [Header("完美力量下界")]
    [SerializeField]
    private Image perfectStrengthBottom;
    private void Start()
    {
        RandomizePerfectStrengthPositions();
    }

    public void StartMove()
    {
        // Snapping to the bottom first makes every swing start from the lowest strength instead of
        // wherever the last one stopped.
        strengthPointer.rectTransform.anchoredPosition = bottomPosition.anchoredPosition;
        strengthPointer.rectTransform.DOAnchorPos(topPosition.anchoredPosition, moveTime).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
    
    public void StopMove()
    {
        strengthPointer.rectTransform.DOKill();
    }

    public enum StrengthJudgeResult
    {
        Low,
        Perfect,
        High,
        TooHigh
    }
    public StrengthJudgeResult CheckStrengthResult()
    {
        // Thresholds are tested from the top down, so their order matters and equal values fall
        // into the lower band. For example, with too-high at 300, perfect top at 200 and perfect
        // bottom at 150, a y of 180 fails the first two tests and returns Perfect, while 120 falls
        // through to Low.
        float strengthLen = strengthPointer.rectTransform.anchoredPosition.y;
        
        if (strengthLen>tooHighPositionBottom.anchoredPosition.y)
        {
            return StrengthJudgeResult.TooHigh;
        }
      
        if (strengthLen>perfectStrengthTop.rectTransform.anchoredPosition.y)
        {
            return StrengthJudgeResult.High;
        }
        if (strengthLen>perfectStrengthBottom.rectTransform.anchoredPosition.y)
        {
            return StrengthJudgeResult.Perfect;
        }

        return StrengthJudgeResult.Low;
    }

    public void RandomizePerfectStrengthPositions()
    {
        // Each marker gets a random y between the top and bottom edges of its range rectangle,
        // taken as the anchored y plus or minus half its height.
        perfectStrengthTop.rectTransform.anchoredPosition =
            new Vector2(perfectStrengthTop.rectTransform.anchoredPosition.x,
                Random.Range(perfectPositionTop.anchoredPosition.y+perfectPositionTop.sizeDelta.y/2,
                    perfectPositionTop.anchoredPosition.y - perfectPositionTop.sizeDelta.y/2));
        perfectStrengthBottom.rectTransform.anchoredPosition =
            new Vector2(perfectStrengthBottom.rectTransform.anchoredPosition.x,
                Random.Range(perfectPositionBottom.anchoredPosition.y+perfectPositionBottom.sizeDelta.y/2,
                    perfectPositionBottom.anchoredPosition.y - perfectPositionBottom.sizeDelta.y/2));
    }
}
