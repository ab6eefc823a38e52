/*
 * Plays a visual response on a target whenever the sibling UIStateExpansion reports a state or
 * selection change. The animatorPreset map chooses, for Normal, Highlight and Selected, one of
 * five effects: restore, scale up, move, swap sprite or show an object. Original scale, position
 * and sprite are recorded at the end of the first frame, and the Normal effect tweens back to
 * them, so any other effect is undone only when a state mapped to Normal arrives. All tweens run
 * on unscaled time.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIStateExpansion))]
public class UIAnimatorPreset : SerializedMonoBehaviour
{
    public enum AnimatorType
    {
        /// <summary>
        /// 通用（原位置处理）
        /// </summary>
        Normal,
        /// <summary>
        /// 缩放
        /// </summary>
        Scale,
        /// <summary>
        /// 位置移动
        /// </summary>
        Move,
        /// <summary>
        /// 切换图片
        /// </summary>
        Sprite,
        /// <summary>
        /// 显示活跃物体
        /// </summary>
        Active
    }
    /// <summary>
    /// UIState values with no member here, such as Pressed and Locked, cast to keys absent from the
    /// map, so OnUIStateChange ignores them.
    /// </summary>
    public enum UIStateType
    {
        Normal = (int)UIState.Normal,
        Highlight = (int)UIState.Highlight,
        Selected = (int)UIState.Selected
    }

    /// <summary>
    /// Left empty, Awake falls back to this object's own transform.
    /// </summary>
    [Header("动画作用对象")]
    public Transform target;

    [Header("动画参数信息")]
    public AnimatorType aniAttritubeInfo;

    /// <summary>
    /// Multiplies the recorded scale, so 1.2 on an original scale of 1 tweens to 1.2.
    /// </summary>
    [Header("Scale动画参数")]
    public float offestScale = 1.2f;
    public float scaleDuration = 0.3f;

    /// <summary>
    /// Added to the recorded local position rather than the current one, so repeated moves do not
    /// accumulate.
    /// </summary>
    [Header("Move动画参数")]
    public Vector3 offsetPosition = new Vector3(0, 20, 0);
    public float moveDuration = 0.3f;

    [Header("Sprite动画参数")]
    public Sprite targetSprite;

    [Header("Active动画参数")]
    public GameObject activeObj;

    /// <summary>
    /// Awake adds Normal mapped to the restore effect when it is missing, so leaving the pointer
    /// undoes a hover effect.
    /// </summary>
    [Header("动画预设")]
    public Dictionary<UIStateType, AnimatorType> animatorPreset = new Dictionary<UIStateType, AnimatorType>();

    private UIStateExpansion stateExpansion;
    private Vector3 oriScale;
    private Vector3 oriPosition;
    private Sprite oriSprite;
    private Image targetImg;

    private void Awake()
    {
        if (target == null)
        {
            target = transform;
        }
        targetImg = target.GetComponent<Image>();
        stateExpansion = transform.GetComponent<UIStateExpansion>();
        // Subscribing in Awake catches events raised by UIStateExpansion.OnEnable, which runs
        // after every Awake on the same object.
        stateExpansion.OnUIStateChange += OnUIStateChange;
        stateExpansion.OnUISelectedChange += OnUISelectedChange;
        if (!animatorPreset.ContainsKey(UIStateType.Normal))
        {
            animatorPreset.Add(UIStateType.Normal, AnimatorType.Normal);
        }
    }

    private IEnumerator Start()
    {
        // Waiting until the end of the first frame lets layout place the target before its
        // original values are read; until then the recorded scale and position are zero.
        yield return new WaitForEndOfFrame();
        RecordOriInfo();
    }

    private void OnUIStateChange(UIState state, Transform owner)
    {
        UIStateType key = (UIStateType)state;
        if (!animatorPreset.ContainsKey(key))
        {
            return;
        }
        PlayAnimator(animatorPreset[key]);
    }

    /// <summary>
    /// Plays the Selected entry, if one is mapped, whenever the selection flag is assigned.
    /// </summary>
    private void OnUISelectedChange(bool isSelected, Transform owner)
    {
        if (!animatorPreset.ContainsKey(UIStateType.Selected))
        {
            return;
        }
        PlayAnimator(animatorPreset[UIStateType.Selected], true);
    }

    private void PlayAnimator(AnimatorType ani, bool forcePlay = false)
    {
        switch (ani)
        {
            case AnimatorType.Normal:
                NormalAnimator();
                break;
            case AnimatorType.Scale:
                ScaleAnimator();
                break;
            case AnimatorType.Move:
                MoveAnimator();
                break;
            case AnimatorType.Sprite:
                SpriteAnimator();
                break;
            case AnimatorType.Active:
                ActiveAnimator();
                break;
        }
    }

    /// <summary>
    /// Restores the recorded scale and position over 0.3 seconds, puts back the recorded sprite and
    /// hides activeObj, undoing each other effect.
    /// </summary>
    private void NormalAnimator()
    {
        target.DOScale(oriScale, 0.3f).SetUpdate(true);
        target.DOLocalMove(oriPosition, 0.3f).SetUpdate(true);
        if (targetImg != null && oriSprite != null)
        {
            targetImg.sprite = oriSprite;
        }
        if (activeObj != null)
        {
            activeObj.SetActive(false);
        }
    }

    private void ScaleAnimator()
    { 
        target.DOScale(offestScale * oriScale, scaleDuration).SetUpdate(true);
    }

    private void MoveAnimator()
    {
        target.DOLocalMove(oriPosition + offsetPosition, moveDuration).SetUpdate(true);
    }

    private void SpriteAnimator()
    {
        if (targetImg == null)
        {
            return;
        }
        // The swapped sprite stays until the restore effect puts the recorded one back.
        targetImg.sprite = targetSprite;
    }

    private void ActiveAnimator()
    {
        if (activeObj != null)
        {
            activeObj.SetActive(true);
        }
    }

    /// <summary>
    /// Also hides activeObj so it starts hidden until an Active effect shows it.
    /// </summary>
    private void RecordOriInfo()
    {
        oriScale = target.localScale;
        oriPosition = target.localPosition;
        if (targetImg != null)
        {
            oriSprite = targetImg.sprite;
        }
        if (activeObj != null)
        {
            activeObj.SetActive(false);
        }
    }
}
