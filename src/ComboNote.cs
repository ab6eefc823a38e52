/*
 * A note for repeated hits over a span of time. It is placed from checkTime to endTime and sized
 * so its bar and link image cover that span. Hit judges the head and opens the combo by setting
 * inCombo and the manager's isHandlingNote. End judges a press against the tail time: it closes
 * the combo, keeps it going with a Nice, or scores a Bad. Tick clears both flags once the tail has
 * passed farAwayTarget. This covers a combo that is still open after its timing is gone.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 连打音符
/// 怎么判定
/// 1、判定开始 -> mgr.JudgeTiming()
/// 2、判定结束 ->  END() -> mgr.JudgeTiming()
/// 如果， 结束点判定的时候，还有Combo没有打，但是时机已经过去 -> 这种情况最复杂
/// </summary>
public class ComboNote : MusicGameNote
{
    public override NoteType TypeOfNote => NoteType.Combo;
    public RectTransform RT => transform as RectTransform;
    [Header("头部")]
    [SerializeField]
    private RectTransform startPos;
    public bool inCombo;

    [Header("pivot与头部判定点之间误差")]
    [SerializeField]
    public Vector2 offset;

    [Header("end与尾部判定点之间误差")]
    [SerializeField]
    public Vector2 endOffset;

    [Header("图片")]
    [SerializeField]
    private Image noteImage;

    [Header("链接部分图片")]
    [SerializeField]
    private Image linkImage;

    private bool isChangingColor;
    private bool ifFisrstNotePlayed;
    private Color originalColor;

    protected override void Awake()
    {
        base.Awake();
        // Sizes the bar from the end and head points as placed in the prefab, before
        // InitializeNote moves the end point.
        UpdateEndPosition();
    }

    public override void InitializeNote(MusicNoteData data, MusicGameMgr mgr)
    {
        _mgr = mgr;
        noteSpeed = data.noteSpeed;
        checkTime = data.checkTime;
        endTime = data.endTime;
        target = _mgr.farAwayTarget;

        // The end point sits one span of travel away from the head. For example, a 2 s span at
        // speed 300 gives x = 600.
        float distance = (data.endTime - data.checkTime) * noteSpeed;
        end.localPosition = new Vector3(distance, 0, 0);
        UpdateEndPosition();
    }

    public override void Tick()
    {
        base.Tick();
        // The combo is open, but its tail has already moved left of the far target. The manager's
        // isHandlingNote flag is released so the next notes can be handled.
        if (inCombo && end.position.x < _mgr.farAwayTarget.position.x)
        {
            _mgr.isHandlingNote = false;
            inCombo = false;
        }
    }

    protected override void Update()
    {
        base.Update();


    }


    private void UpdateEndPosition()
    {
        if (end != null && startPos != null)
        {
            RT.sizeDelta = new Vector2(end.anchoredPosition.x, RT.sizeDelta.y);
            // The head sprite and tail sprite take up 200 units in total, so the link fills only
            // what is left. With end at 450 and startPos at 0, the link gets 250.
            float distance = end.anchoredPosition.x - startPos.anchoredPosition.x - 200f;
            float linkWidth = CalculateLinkWidth(distance);
            linkImage.rectTransform.sizeDelta = new Vector2(linkWidth, linkImage.rectTransform.sizeDelta.y);
        }
    }

    /// <summary>
    /// The link grows in whole 60-unit steps. Under 90 it gets nothing. From 90 up, it gets 60 plus
    /// 60 for each full 60 past 90. For example, 250 gives (250 - 90) / 60 = 2 steps, so 180.
    /// </summary>
    private float CalculateLinkWidth(float length)
    {
        if (length < 90)
        {
            return 0;
        }
        else
        {
            int segments = (int)((length - 90) / 60);
            return 60 + segments * 60;
        }
    }

    /// <summary>
    /// 每个连打音符的判定只会在开头时候判定
    /// 长条音符，裸点，连打音符都是这样的
    /// </summary>
    /// <returns></returns>
    public override MusicGameMgr.JudgeResult Hit()
    {
        // offset.x is the distance in pixels from the pivot to the head judge point, and it is
        // turned into seconds here. For example, 50 / 500 adds 0.1 s.
        var result = _mgr.JudgeTiming(checkTime + (offset.x / noteSpeed));
        // isHandlingNote is set even on a Bad. Only End or Tick clear it again.
        _mgr.isHandlingNote = true;

        if (result != MusicGameMgr.JudgeResult.Bad)
        {
            //当前判定非bad，开始修改判定标志位
            inCombo = true;
        }
        // This call passes the note itself, as the Nice branch of End does. The other HandleResult
        // calls pass only the result.
        _mgr.HandleResult(result, this);
        _mgr.SoundEffectPlayer.PlayComboDrumBeat();

        return result;
    }

    //如果在判定区域内结束，就是判定区域内结束（判定正确）
    //如果还没到判定区域就结束了，那么这是提前按下，（判定提前）
    //如果已经超过判定区域了才结束的话，那么判定超时
    public override MusicGameMgr.JudgeResult End()
    {
        // endOffset converts the gap between end and the tail judge point into time, as offset
        // does for the head; every check below uses that corrected end time.
        float judgeEndTime = endTime + (endOffset.x / noteSpeed);
        var result = _mgr.JudgeTiming(judgeEndTime);

        // This is checked first. A press within greatWindow of the corrected end wins over the
        // Nice branch below. For example, with greatWindow 0.1 and an end at 5.0, a press at 4.95
        // closes the combo with the judged result.
        if (Mathf.Abs(_mgr.MusicTime - judgeEndTime) < _mgr.greatWindow)
        {
            _mgr.SoundEffectPlayer.PlayComboDrumBeat();
            _mgr.isHandlingNote = false;
            inCombo = false;
            _mgr.HandleResult(result);
            return result;
        }

        // A press inside the body of the combo scores Nice and keeps inCombo set, so hits can go
        // on repeating until the tail.
        if (checkTime < _mgr.MusicTime && _mgr.MusicTime < judgeEndTime)
        {
            _mgr.SoundEffectPlayer.PlayComboDrumBeat();
            inCombo = true;
            _mgr.HandleResult(MusicGameMgr.JudgeResult.Nice, this);
            return MusicGameMgr.JudgeResult.Nice;
        }

        // Since the body case above has been ruled out, this is reached only at or before
        // checkTime. isHandlingNote is released, but inCombo is left as it was.
        if (_mgr.MusicTime < judgeEndTime)
        {
            Debug.Log("too early");
            _mgr.isHandlingNote = false;
            _mgr.HandleResult(MusicGameMgr.JudgeResult.Bad);
            return MusicGameMgr.JudgeResult.Bad;
        }
        else
        {
            // The press came after the corrected end and outside greatWindow. The combo is closed
            // with a Bad.
            Debug.Log("Miss last combo");
            _mgr.isHandlingNote = false;
            inCombo = false;
            _mgr.HandleResult(MusicGameMgr.JudgeResult.Bad);
            return MusicGameMgr.JudgeResult.Bad;
        }

    }
    private void FlashColor()
    {
        isChangingColor = true;

        // 使用 DOTween 进行颜色变化动画
        Color changeColor = Color.grey;
        float duration = 0.1f; // 渐变动画的持续时间

        // 设置渐变动画后回调函数将恢复原始颜色
        noteImage.DOColor(changeColor, duration).OnComplete(() =>
        {
            noteImage.DOColor(Color.white, duration);
            isChangingColor = false;
        });
    }
}
