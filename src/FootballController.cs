/*
 * Drives a UI football's visuals: it shows or hides the ball image, plays flight and idle states
 * on the ball's own Animator, and runs a looping aim ring on a second Animator. Awake caches the
 * components, and Start records the anchored position afterwards. A shot typically starts the
 * ring, freezes it with StopAngleCircleAnimation, reads its loop phase as 0–1 progress, and then
 * plays the flight state. GetScaleByTargetPos turns a target height into a display scale.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FootballController : MonoBehaviour
{
    [Header("足球Image")]
    [SerializeField]
    private Image footballImage;
    [Header("角度圆环动画机")]
    [SerializeField]
    private Animator angleCircleAnimator;
    [Header("角度循环动画名")]
    [SerializeField]
    private string anglecircleAnimName = "AngleCircleAnim";
    [Header("足球飞行动画名")]
    [SerializeField]
    private string footballFlyAnimName = "FootballFlyAnim";
    [Header("足球常态动画名")]
    [SerializeField]
    private string footballNormalAnimName = "FootballNormal";

    [Header("飞向球门scale")]
    [SerializeField]
    private float scaleToGoal = 0.5f;

    public Action<string> onShootAnimeEnd;

    public float ScaleToGoal => scaleToGoal;
    public float ScaleBack => scaleBack;
    [Header("弹回scale")]
    [SerializeField]
    private float scaleBack = 0.6f;

    public Animator AngleCircleAnimator => angleCircleAnimator;

    private RectTransform _rectTransform;
    private Animator animator;
    private Vector3 _startPos;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        _rectTransform = GetComponent<RectTransform>();
    }

    private void Start()
    {
        // Read in Start rather than Awake, so _rectTransform is already cached by then.
        _startPos = _rectTransform.anchoredPosition;
    }

    /// 设置足球显示/隐藏
    public void SetBallVisible(bool visible)
    {
        footballImage.enabled = visible;
    }

    /// 重置球员
    public void Reset()
    {
        SetBallVisible(true);
        // Only the image and scale are restored; animator states and the ring's active flag stay
        // as they were.
        _rectTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// 播放射门动画
    /// </summary>
    public void PlayShootAnimation()
    {
        // The ring is hidden before the flight plays, and the ball animator's speed is forced to 1
        // so the state runs at its normal rate.
        AngleCircleAnimator.gameObject.SetActive(false);
        animator.speed = 1.0f;
        animator.Play(footballFlyAnimName);
    }

    /// <summary>
    /// 播放足球常态动画
    /// </summary>
    public void PlayNormalAnimation()
    {
        AngleCircleAnimator.gameObject.SetActive(false);
        animator.speed = 1.0f;
        animator.Play(footballNormalAnimName);
    }

    /// <summary>
    /// 播放准心圆环动画(循环)
    /// </summary>
    public void StartAngleCircleAnimation()
    {
        AngleCircleAnimator.gameObject.SetActive(true);
        AngleCircleAnimator.speed = 1.0f;
        angleCircleAnimator.Play(anglecircleAnimName);
    }

    /// <summary>
    /// 停止准心圆环动画
    /// </summary>
    public void StopAngleCircleAnimation()
    {
        // Speed 0 freezes the ring on its current frame but keeps it active, so
        // GetAngleCircleProgress still returns the frozen phase.
        AngleCircleAnimator.speed = 0.0f;
    }

    public void HideAngleCircleAnimation()
    {
        AngleCircleAnimator.gameObject.SetActive(false);
    }

    /// <summary>
    /// 获取准心圆环动画进度( 0 ~ 1 )
    /// </summary>
    public float GetAngleCircleProgress()
    {
        // Reads layer 0 only; the integer part of normalizedTime counts completed loops, so 2.35
        // becomes 0.35.
        return AngleCircleAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1.0f;
    }

    public float GetScaleByTargetPos(Vector2 targetPos)
    {
        float minScale = 0.5f;
        float maxScale = 1.5f;
        float minY = 0f;
        float maxY = 5f;

        // Maps y from 0 to 5 linearly onto scale 1.5 down to 0.5; y = 2 gives InverseLerp 0.4 and
        // scale 1.1, y below 0 gives 1.5 and y above 5 gives 0.5.
        return Mathf.Clamp(
            Mathf.Lerp(maxScale, minScale, Mathf.InverseLerp(minY, maxY, targetPos.y)),
            minScale, maxScale
        );
    }
}
