/*
 * Plays a scored shot. The ball sequence from ShootFootball starts while the keeper plays a failed
 * dive toward the aimed point. When the sequence completes, the goal sounds, screen effect and
 * goal animation run and the ball is hidden. It then switches to RecordResult, after a praise
 * video if any remain. ShootInCount is then raised.
 */
using DG.Tweening;
using UnityEngine;

public class FootballShootSuccessState : FootBallStatesBase
{
    public FootballShootSuccessState(FootballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        Shoot();
    }

    public override void Tick()
    {
        base.Tick();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    void Shoot()
    {
        var sequence = footballGameMgr.ShootFootball();
        // The keeper animation runs as its own tween, not inside the ball sequence.
        footballGameMgr.Goalkeeper.FailToSave(footballGameMgr.ShootTarget.anchoredPosition,
            footballGameMgr.shootTime, 0.5f);
        // onComplete fires only after every step of the ball sequence has finished.
        sequence.onComplete += () =>
        {
            footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.Goal);
            footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.Cheering);
            Debug.Log("射门结束");
            footballGameMgr.SetShootScreenEffect(true, 2f);
            footballGameMgr.Goal.Goal();
            footballGameMgr.Football.SetBallVisible(false);
            // Praise videos play while GoalVideoPlayCount is positive, each use lowering it by
            // one; otherwise the state changes at once.
            if (footballGameMgr.GoalVideoPlayCount > 0)
            {
                footballGameMgr.GoalVideoPlayCount -= 1;
                footballGameMgr.VideoPlayer.PlayGoalPraiseVideo(() =>
                {
                    footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.RecordResult);
                });

            }
            else
            {
                footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.RecordResult);
            }
            footballGameMgr.ShootInCount++;
        };
        sequence.Play();
    }
}
