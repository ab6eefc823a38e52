/*
 * A note that must be held. Hit records the head judgement and starts pressing. While pressed,
 * Update moves only the end point left, so the bar shrinks toward the judge point, and Tick keeps
 * replaying a shake. End runs either on release or by itself once the bar is used up. It merges
 * the head and tail judgements and reports the result once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HoldNote : MusicGameNote
{
    public override NoteType TypeOfNote => NoteType.Hold;

    public RectTransform RT => GetComponent<RectTransform>();

    //开始点图片
    [Header("头部")]
    [SerializeField]
    public RectTransform startPoint;

    [Header("pivot与头部判定点之间误差")]
    [SerializeField]
    public Vector2 offset;

    [Header("end与尾部判定点之间误差")]
    [SerializeField]
    public Vector2 endOffset;

    //bar开始抖动 bar是否正被按住
    private bool isShaking;
    private Color originalColor;
    [SerializeField]
    private bool isPressing;

    private MusicGameMgr.JudgeResult headPointResult;

    /// <summary>
    /// awake中调用基类
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {

    }

    /// <summary>
    /// The shake is replayed for as long as the note is pressed. isShaking keeps a new shake from
    /// starting while one is running.
    /// </summary>
    public override void Tick()
    {
        //bar正被按下，只需要tick
        if (isPressing && isShaking == false)
        {
            Shake();
        }
    }

    /// <summary>
    /// bar正被按下，bar的pivot位置不变，bar的end点移动，且改变bar自身的size
    /// </summary>
    protected override void Update()
    {
        if (!isPressing)
        { 
            //bar没有被按下，调用基类方法
            base.Update();
            return;
        }

        ////bar被按下
        float length = noteSpeed * Time.deltaTime;
        end.GetComponent<RectTransform>().anchoredPosition -=
            new Vector2(length, 0);

        UpdateEndPosition();

        // The bar counts as used up when the end point reaches the gap between the head and tail
        // judge offsets, within 0.1. End is then called with no release needed.
        if (end.anchoredPosition.x - (offset.x - endOffset.x) < 0.1f)
        {
            End();
        }


    }

    public override void InitializeNote(MusicNoteData data, MusicGameMgr mgr)
    {
        _mgr = mgr;
        noteSpeed = data.noteSpeed;
        checkTime = data.checkTime;
        endTime = data.endTime;
        target = _mgr.farAwayTarget;

        float distance = (data.endTime - data.checkTime) * noteSpeed;
        end.localPosition = new Vector3(distance, 0, 0);
        UpdateEndPosition();
    }

    // 这样每次设置 bar.sizeDelta 时，都会保持 y 轴的大小不变。只设置 x 轴的大小
    private void UpdateEndPosition()
    {
        if (end != null)
        {
            // The bar width follows the end point's local x, so moving end resizes the bar.
            RT.sizeDelta = new Vector2(end.localPosition.x, RT.sizeDelta.y);
        }
    }

    ///end不用处理 end相当于就是一个标记点
    /// <summary>
    /// 第一次判定和最后一次判定：松手的时候进行判定
    /// 进度计算：其实把开始和结束分开计算
    /// </summary>
    /// <returns></returns>
    public override MusicGameMgr.JudgeResult Hit()
    {
        // Only the head result is stored here and nothing is reported yet. HandleResult runs once,
        // in End.
        headPointResult = _mgr.JudgeTiming(checkTime + offset.x / noteSpeed);
        _mgr.isHandlingNote = true;
        isPressing = true;
        _mgr.noteJudger.OnLoop();

        return headPointResult;
    }

    public override MusicGameMgr.JudgeResult End()
    {
        //判定HoldNote尾部
        var resultTail = _mgr.JudgeTiming(endTime + (endOffset.x / noteSpeed));
        //如果尾部判定为Bad，就采用尾部结果
        headPointResult = resultTail == MusicGameMgr.JudgeResult.Bad ? resultTail : headPointResult;

        // The flags are cleared before reporting, so Update stops shrinking the bar and the
        // manager can take new notes.
        _mgr.isHandlingNote = false;
        isPressing = false;

        _mgr.noteJudger.SetToDefaultAnimation();
        // This stops any tweens whose target is this RectTransform, including a running shake.
        DOTween.Kill(RT);

        // A Bad at the tail replaces the head result. Any other tail result keeps the head one.
        // For example, head Perfect with tail Great reports Perfect.
        _mgr.HandleResult(headPointResult);
        return headPointResult;
    }

    //bar开始抖动的话，头部也抖动
    private void Shake()
    {
        isShaking = true;
        RT.DOShakePosition(0.5f, new Vector3(10, 10, 0), 10).OnComplete(
        () =>
        {
            isShaking = false;
        }
        );
    }

}
