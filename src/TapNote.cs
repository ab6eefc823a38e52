/*
 * A single-tap note. It is judged at its head. Hit or End reports a result to the manager, and
 * isChecked makes sure only the first of them is reported. Notes marked isForEffect skip setup,
 * Tick and movement, so they stay still as display pieces.
 */
using UnityEngine;

public class TapNote : MusicGameNote
{
    [Header("pivot与判定点之间误差")]
    [SerializeField]
    public Vector2 offset;
    public bool isForEffect;

    private bool isChecked;
    public override NoteType TypeOfNote => NoteType.Tap;

    public override void InitializeNote(MusicNoteData data, MusicGameMgr mgr)
    {
        // Effect-only notes keep no manager or timing.
        if (isForEffect)
        {
            return;
        }
        _mgr = mgr;
        noteSpeed = data.noteSpeed;
        checkTime = data.checkTime;
        target = _mgr.farAwayTarget;

        // The note is its own end point, and endTime equals checkTime, because a tap has no tail.
        end = transform as RectTransform;

        endTime = checkTime;

        isChecked = false;



        if (_mgr.farAwayTarget == null)
        {
            Debug.LogWarning("Target RectTransform is not assigned.");
            return;
        }



    }

    public override void Tick()
    {
        if (isForEffect)
        {
            return;
        }
        base.Tick();

    }

    protected override void Update()
    {
        if (isForEffect)
        {
            return;
        }


        base.Update();
    }

    public override MusicGameMgr.JudgeResult Hit()
    {
        var result = _mgr.JudgeTiming(checkTime + (offset.x / noteSpeed));
        // Both Hit and End still return a judgement, but only the first call reports it.
        if (!isChecked)
        {
            isChecked = true;
            _mgr.HandleResult(result);
        }

        return result;
    }

    public override MusicGameMgr.JudgeResult End()
    {
        // This judges the raw checkTime, without the offset correction that Hit uses.
        var result = _mgr.JudgeTiming(checkTime);
        if (!isChecked)
        {
            isChecked = true;
            _mgr.HandleResult(result);
        }
        Debug.Log($"TapNote End{result}");

        return result;
    }
}
