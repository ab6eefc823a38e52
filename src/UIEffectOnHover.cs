/*
 * Plays DOTween effects on a target RectTransform in response to pointer events, with a separately
 * configured effect type for hover, press and click. Enter and down apply an effect. Exit and up
 * tween back to the scale, position or rotation cached in Awake. Click plays an effect that
 * reverts itself when its tween completes. Disabling the object reverts only the hover effect.
 * Fade and None do nothing in any path, and ScaleSmaller does nothing on click.
 */
using UnityEngine.UI;
using UnityEngine;
using SUIFW;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class UIEffectOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{

    /// <summary>
    /// Captured once in Awake, and only if target is set. Every recover tween returns to these
    /// values, not to wherever the target was before each effect.
    /// </summary>
    private Vector3 originalScale;
    private Vector3 originalPosition;

    [Header("动画持续时间")] [SerializeField] private float duration = 0.3f;
    [Header("缩放目标大小")] [SerializeField] private Vector3 hoverScale = new Vector3(1.3f, 1.3f, 1.3f);
    [Header("目标缩放大小2（缩小）")] [SerializeField] private Vector3 hoverScale2 = new Vector3(0.7f, 0.7f, 0.7f);
    [Header("应用动画对象")] [SerializeField] private RectTransform target;
    [Header("指针悬浮特效类型")] [SerializeField] private EUIEffect effectType_hover;
    [Header("点击特效类型")] [SerializeField] private EUIEffect effectType_click;
    [Header("长按特效类型")] [SerializeField] private EUIEffect effectType_press;
    [Header("移动offset")] [SerializeField] private Vector2 moveOffset = new Vector2(10f,0);

    #region 生命周期
   
    private void Awake()
    {
        // With no target these stay zero, but every effect path returns early on a null target
        // anyway.
        if (target != null)
        {
            originalScale = target.localScale;
            originalPosition = target.localPosition;
        }
    }

    private void OnDisable()
    {
        // 防止对象禁用时，特效没有移除
        RecoverEffect(effectType_hover);
    }
    #endregion

    #region Unity事件接口实现
    public void OnPointerEnter(PointerEventData eventData)
    {
        ApplyEffect(effectType_hover);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        RecoverEffect(effectType_hover);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        DoAndRecoterEffect(effectType_click);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ApplyEffect(effectType_press);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        RecoverEffect(effectType_press);
    }
    #endregion

    #region Effect应用和恢复
    private void ApplyEffect(EUIEffect effect )
    {
        if (target == null) return;

        switch (effect)
        {
            case EUIEffect.ScaleBigger:
                UIScale();
                break;
            case EUIEffect.ScaleSmaller:
                UIScaleSmaller();
                break;
            case EUIEffect.Rotate:
                UIRotate();
                break;
            case EUIEffect.Move:
                UIMove();
                break;
            case EUIEffect.Fade:
                break;
            case EUIEffect.None:
                break;
        }
    }

    private void RecoverEffect(EUIEffect effect)
    {
        if (target == null) return;


        switch (effect)
        {
            case EUIEffect.ScaleBigger:
            // Both scale effects recover to the same cached original scale.
            case EUIEffect.ScaleSmaller:
                RecoverScale();
                break;
            case EUIEffect.Rotate:
                RecoverRotate();
                break;
            case EUIEffect.Move:
                RecoverMove();
                break;
            case EUIEffect.Fade:
                break;
            case EUIEffect.None:
                break;
        }
    }

    private void DoAndRecoterEffect(EUIEffect effect)
    {
        if (target == null) return;

        switch (effect)
        {
            case EUIEffect.ScaleBigger:
                DoScaleAndRecoter();
                break;
            // ScaleSmaller has no click version, so a click with it is ignored.
            case EUIEffect.ScaleSmaller:
                break;
            case EUIEffect.Rotate:
                DoRotateAndRecover();
                break;
            case EUIEffect.Move:
                DoMoveAndRecover();
                break;
            case EUIEffect.Fade:
                break;
            case EUIEffect.None:
                break;
        }
    }



    #endregion

    #region 特效方法
    private void UIScale()
    {
        // 使用DoTween或其他动画系统来缩放目标
        target.DOScale(hoverScale, duration).SetEase(Ease.OutQuad); ;
    }

    private void UIScaleSmaller()
    {
        // 使用DoTween或其他动画系统来缩放目标
        target.DOScale(hoverScale2, duration).SetEase(Ease.OutQuad); 
    }

    private void UIRotate()
    {
        // Rotates to an absolute angle: z ends at 180 degrees whatever the starting rotation.
        target.DORotate(new Vector3(0, 0, 180f), duration).SetEase(Ease.OutQuad);
    }

    private void UIMove()
    {
        // The offset is added to the current position, and the Vector2 cast drops z, so the tween
        // ends at z 0. From (0,0) with offset (10,0) the target moves to (10,0). A second enter
        // before recovery finishes starts from wherever the target is at that moment.
        target.DOLocalMove((Vector3)((Vector2)target.localPosition + moveOffset), duration).SetEase(Ease.OutQuad);
    }

    private void RecoverScale()
    {
        target.DOScale(originalScale, duration).SetEase(Ease.OutQuad); ;
    }

    private void RecoverRotate()
    {
        target.DORotate(new Vector3(0, 0, 0), duration).SetEase(Ease.OutQuad);
    }

    private void RecoverMove()
    {
        // Returns to the Awake position rather than subtracting the offset, so repeated moves
        // cannot build up past one recovery.
        target.DOLocalMove(originalPosition, duration).SetEase(Ease.OutQuad);
    }

    private void DoScaleAndRecoter()
    {
        // OnComplete chains the recovery: with duration 0.3, a click grows the target for 0.3 s,
        // then shrinks it back over another 0.3 s.
        target.DOScale(hoverScale, duration).SetEase(Ease.OutQuad)
            .OnComplete(()=>RecoverScale());
    }

    private void DoRotateAndRecover()
    {
        target.DORotate(new Vector3(0, 0, 180f), duration).SetEase(Ease.OutQuad)
            .OnComplete(()=>RecoverRotate());
    }

    private void DoMoveAndRecover()
    {
        target.DOLocalMove((Vector3)((Vector2)target.localPosition + moveOffset), duration).SetEase(Ease.OutQuad)
            .OnComplete(()=>RecoverMove());
    }

    #endregion

    /// <summary>
    /// 效果种类
    /// </summary>
    enum EUIEffect
    {
        None,       // 无动画
        ScaleBigger,     // 缩放动画
        ScaleSmaller,     // 缩放动画
        Rotate,     // 旋转动画   
        Move,       // 移动动画
        Fade        // 淡入淡出动画    
    }

}
