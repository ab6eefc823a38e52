/*
 * Plays a quick pulse on this object: it scales up to 1.1, then eases back to 1.
 */
using DG.Tweening;
using UnityEngine;

public class FootballGoal : MonoBehaviour
{
    public void Goal()
    {
        transform.DOScale(1.1f, 0.1f).SetEase(Ease.InBack).OnComplete(() =>
        {
            transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        });
    }
}
