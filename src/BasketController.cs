/*
 * Plays named states on the basket's Animator: the shoot-in clip for a scored ball, and the
 * default clip to restore the basket between shots.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class BasketController : MonoBehaviour
{
    [Header("篮筐动画机")]
    [SerializeField]
    private Animator basketAnimator;

    [Header("篮筐Image")]
    [SerializeField]
    private Image basketImage;

    [Header("篮筐进球动画名称")]
    [SerializeField]
    private string basketShootInAnimName;

    [Header("篮筐默认动画名")]
    [SerializeField]
    private string basketDefaultAnimName;

    public void PlayBasketShootInAnim()
    {
        basketAnimator.Play(basketShootInAnimName);
    }

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is reset.
    /// </summary>
    public void Reset()
    {
        basketAnimator.Play(basketDefaultAnimName);
    }
}
