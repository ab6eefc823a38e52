/*
 * The shared base for notes. It holds timing, speed, the end marker and the manager reference that
 * each subclass fills in InitializeNote. Update slides the note left at noteSpeed units per
 * second, but only while the main media player is playing. StartMoving can instead tween the note
 * to the target and then destroy it. Subclasses override Hit, End and Tick for their own judging.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// update函数控制当前的音符移动
/// </summary>
public abstract class MusicGameNote : MonoBehaviour
{
    public abstract NoteType TypeOfNote { get; }

    public enum NoteType
    {
        Tap,
        Hold,
        Combo
    }

    [Header("音符移动速度")]
    [SerializeField]
    protected float noteSpeed = 5f;
    private RectTransform _rectTransform;

    [Header("判定时间")]
    public float checkTime;

    [Header("尾部判定时间")]

    public float endTime;
    protected RectTransform target;
    protected MusicGameMgr _mgr;
    public RectTransform end;

    public abstract void InitializeNote(MusicNoteData data, MusicGameMgr mgr);
    public abstract MusicGameMgr.JudgeResult Hit();

    protected virtual void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
    }


    protected void OnEnable()
    {

    }

    public void StartMoving()
    {
        // When there is no target yet, the first call only assigns farAwayTarget and starts no
        // tween.
        if (target == null)
        {
            target = _mgr.farAwayTarget;
            return;
        }
        if (_rectTransform == null)
        {
            _rectTransform = GetComponent<RectTransform>();
        }
        //每个note自身都有个开始点，和结束点，一个分别都是Pivot和Target。同时绑定DoTween方法，把start和end点位置设为Pivot和Target
        Vector2 targetPosition = target.anchoredPosition;
        // The travel time keeps the tween at note speed. For example, 1000 units at speed 500
        // takes 2 s.
        float travelTime = Vector2.Distance(_rectTransform.anchoredPosition, targetPosition) / noteSpeed;
        _rectTransform.DOAnchorPos(targetPosition, travelTime).SetEase(Ease.Linear).OnComplete(OnMoveComplete);
    }

    private void OnMoveComplete()
    {
        Destroy(gameObject);
    }

    public virtual void Tick()
    {

    }

    protected virtual void Update()
    {
        // The note is held in place while the media is paused, so its position stays in step with
        // the music time.
        if (MediaPlayerManager.Instance.MainMediaPlayer.Control.IsPlaying() == false) return;

        float length = noteSpeed * Time.deltaTime;
        _rectTransform.anchoredPosition -= new Vector2(length, 0);
    }

    /// <summary>
    /// 结束
    /// </summary>
    /// <returns></returns>
    public virtual MusicGameMgr.JudgeResult End()
    {
        // By default the tail gives Perfect. Each note type shown here overrides this.
        return MusicGameMgr.JudgeResult.Perfect;
    }
}
