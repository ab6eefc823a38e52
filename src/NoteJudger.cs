using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// Scales itself on press and release; the judge image only tints and the rotate image spins
/// forever from Start.
/// </summary>
public class NoteJudger : MonoBehaviour
{
    [Header("判定器图片")]
    [SerializeField]
    private Image judgeImage;

    [Header("旋转图片")]
    [SerializeField]
    private Image rotateImage;

    [Header("缩放动画目标scale")]
    [SerializeField]
    private float animTargetScale = 0.85f;
    private Vector3 originalScale;
    private Sequence sequence;
    void Start()
    {
        if (judgeImage != null)
        {
            // Captured only when judgeImage is assigned, so without it originalScale stays zero.
            originalScale = transform.localScale;
        }
        // Replaced by OnPress and OnRelease, which kill it first.
        sequence = DOTween.Sequence();

        RotateTargetImage();
    }
    private void RotateTargetImage()
    {
        // 检查旋转图片是否存在
        if (rotateImage != null)
        {
            // 使用DOTween旋转图片
            rotateImage.transform.DORotate(new Vector3(0, 0, -360), 2.0f, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Incremental); // 循环旋转
        }
        else
        {
            Debug.LogWarning("NoteJudger: 未能找到 rotateImage 组件。");
        }
    }
    private void AnimateScale(float duration, float targetScale)
    {
        transform.DOScale(targetScale, duration).SetEase(Ease.OutBack);
    }

    private void AnimateColor(Color targetColor, float duration)
    {
        if (judgeImage != null)
        {
            judgeImage.DOColor(targetColor, duration).SetEase(Ease.Linear);
        }
    }

    private void AnimateColorAndReturn(Color targetColor, float duration, float delayBeforeReturn)
    {
    }

    /// <summary>
    /// Builds its own local sequence, which hides the shared field, so OnPress does not kill it.
    /// </summary>
    private void AnimateScaleAndReturn(float targetScale, float duration, float delayBeforeReturn)
    {
        Sequence sequence = DOTween.Sequence();

        // 放大
        sequence.Append(transform.DOScale(targetScale, duration).SetEase(Ease.OutBack));

        // 延迟
        sequence.AppendInterval(delayBeforeReturn);

        // 缩小回原始大小
        sequence.Append(transform.DOScale(originalScale, duration).SetEase(Ease.OutBack));
    }


    public void OnPress()
    {
        // Kill stops any scale tween still running so a new press starts from the current scale;
        // a killed or finished sequence plays nothing more, so each press builds a new one.
        sequence.Kill(false);
        sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(animTargetScale, 0.1f).SetEase(Ease.OutBack));
        sequence.Play();


        
    }
    public void OnRelease()
    {
        Debug.Log("OnRelease");
        // Returns to scale 1, not originalScale, so a judger whose scene scale is not 1 ends at 1
        // after the first release. Like a press, it stops what still runs and starts anew.
        sequence.Kill(false);
        sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(1, 0.1f).SetEase(Ease.OutBack));
    }

    public void OnLoop()
    {

    }
    /// <summary>
    /// 恢复到默认状态
    /// </summary>
    public void SetToDefaultAnimation()
    {

    }
}
