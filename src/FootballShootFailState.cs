/*
 * Plays a failed shot. OnEnter hides the target and picks an animation from the aimed area, the
 * save flag set by the final check and the graded power. Each animation extends the sequence from
 * ShootFootball and ends in OnShootFinish. That step resets the ball's depth, plays booing,
 * optionally plays a fail video, and then switches to RecordResult.
 */
using DG.Tweening;
using UnityEngine;

public class FootballShootFailState : FootBallStatesBase
{
    public FootballShootFailState(FootballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        footballGameMgr.ShootTarget.gameObject.SetActive(false);

        // Checks run in a fixed order: Miss first, then Goalkeeper, then a save rolled in the
        // final check, then Wall, then power.
        if (footballGameMgr.shootAreaResult == FootballGameMgr.ShootAreaResult.Miss)
        {
            ShootEmpty();
        }
        else if (footballGameMgr.shootAreaResult == FootballGameMgr.ShootAreaResult.Goalkeeper)
        {
            ShootAndSaved();
        }
        else if (footballGameMgr.isSafeAreaButSaved)
        {
            ShootAndSaved();
        }
        else
        {
            // A Wall area that reaches here was stopped by the obstacle rather than the keeper,
            // so the ball bounces off it.
            if (footballGameMgr.shootAreaResult == FootballGameMgr.ShootAreaResult.Wall)
            {
                ShootAndBlocked();
                return;
            }

            if (footballGameMgr.strengthJudgeResult == FootBallStrengthBar.StrengthJudgeResult.TooHigh)
            {
                ShootMissStrengthTooHigh();
                return;
            }
            if (footballGameMgr.strengthJudgeResult == FootBallStrengthBar.StrengthJudgeResult.Low)
            {
                ShootMissStrengthTooLow();
                return;
            }

            // Any power grade other than TooHigh or Low also takes the too-low miss.
            ShootMissStrengthTooLow();
        }
    }

    //完全不击中冰淇淋,球飞到一边、飞走
    private void ShootEmpty()
    {
        // A Miss aimed above GoalMaxY in world y takes the too-high path instead of the falling
        // miss.
        if (footballGameMgr.ShootTarget.position.y > footballGameMgr.GoalMaxY)
        {
            ShootMissStrengthTooHigh();
            return;
        }
        var sequence = footballGameMgr.ShootFootball();
        footballGameMgr.AddFallFootballAfterMiss(sequence, footballGameMgr.shootTime);
        sequence.AppendCallback(OnShootFinish);
    }

    //射门力量正常，但打中冰淇淋，冰淇淋反弹
    private void ShootAndBlocked()
    {
        // Same landing-point pick as the bounce in the break state: a uniform random offset inside
        // the rect, converted to world space.
        var blockedLandArea = footballGameMgr.BlockedLandArea;
        float areaWidth = blockedLandArea.rect.width;
        float areaHeight = blockedLandArea.rect.height;
        float randomX = Random.Range(-areaWidth / 2, areaWidth / 2);
        float randomY = Random.Range(-areaHeight / 2, areaHeight / 2);

        var randomPoint = new Vector2(randomX, randomY);
        Vector2 landingPoint = blockedLandArea.TransformPoint(randomPoint);
        
        var sequence = footballGameMgr.ShootFootball();
        sequence.AppendCallback(() =>
        {
            //冰淇淋被击中反弹
            footballGameMgr.Obstacle.BeHit();
            footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.HitObstacle);
        });
        //足球着地
        sequence.Append(footballGameMgr.Football.transform.DOMove(landingPoint, footballGameMgr.blockedTime).SetEase(Ease.Linear)
            .OnComplete(()=>footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootFinish)));
        sequence.Join(footballGameMgr.Football.transform.DOScale(0.7f, footballGameMgr.shootTime).SetEase(Ease.OutQuad));
        sequence.AppendCallback(OnShootFinish);
    }
    
    //无论力量结果，被门将拦截
    private void ShootAndSaved()
    {
        var blockedLandArea = footballGameMgr.BlockedLandArea;
        float areaWidth = blockedLandArea.rect.width;
        float areaHeight = blockedLandArea.rect.height;
        float randomX = Random.Range(-areaWidth / 2, areaWidth / 2);
        float randomY = Random.Range(-areaHeight / 2, areaHeight / 2);

        var randomPoint = new Vector2(randomX, randomY);
        var landingPoint = blockedLandArea.TransformPoint(randomPoint);
        var sequence = footballGameMgr.ShootFootball();
        // The keeper's save runs as its own tween toward the aimed point rather than being joined
        // to the ball sequence; the Save sound plays when that tween ends.
        footballGameMgr.Goalkeeper.Save(footballGameMgr.ShootTarget.anchoredPosition, 
            footballGameMgr.shootTime,
            footballGameMgr.shooterShootAnimTime).AppendCallback(()=>
        {
            //音效播放
            footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.Save);
        });

        //足球着地
        sequence.Append(footballGameMgr.Football.transform.DOMove(landingPoint, footballGameMgr.blockedTime).SetEase(Ease.Linear)
            .OnComplete(()=>footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootFinish)));
        // Shrinks the ball to 0.7 alongside its move to the landing point.
        sequence.Join(footballGameMgr.Football.transform.DOScale(0.7f, footballGameMgr.shootTime).SetEase(Ease.OutQuad));
        sequence.AppendCallback(OnShootFinish);
        
    }

    private void ShootMissStrengthTooHigh()
    {
        var sequence = footballGameMgr.ShootFootball();

        // Reflects the ball about the target: the point lies as far past the target as the ball is
        // before it, so a ball at (0,0) and target at (2,5) head to (4,10).
        Vector2 dir = footballGameMgr.ShootTarget.transform.position + (footballGameMgr.ShootTarget.position - footballGameMgr.Football.transform.position);
        float time = footballGameMgr.shootTime;

        sequence.Append(footballGameMgr.Football.transform.DOMove(
            dir, time).SetEase(Ease.Linear).OnComplete(()=> footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootFinish)));
        // Shrinks to 0.1 over the same time as the move.
        sequence.Join(footballGameMgr.Football.transform.DOScale(0.1f, time).SetEase(Ease.Linear));
        
        sequence.AppendCallback(OnShootFinish);
    }
    
    private void ShootMissStrengthTooLow()
    {
        var goalRect = footballGameMgr.Goal.GetComponent<RectTransform>();
        Vector2 rightAway ;
        // The side comes from the target's x against the goal's x; equal x counts as left.
        if ((footballGameMgr.ShootTarget.anchoredPosition.x > goalRect.anchoredPosition.x ? Vector2.right : Vector2.left)== Vector2.right)
        {
            rightAway = footballGameMgr.footballRightAwayPoint.transform.position;
        }
        else
        {
            rightAway = footballGameMgr.footballLeftAwayPoint.transform.position;
        }
        // Uses the overload that takes a destination, aiming at the chosen side point.
        var sequence = footballGameMgr.ShootFootball(rightAway,false);
        sequence.AppendCallback(()=>{});
        
        footballGameMgr.AddFallFootballAfterMiss(sequence, footballGameMgr.shootTime);
        
        sequence.AppendCallback(OnShootFinish);
        
    }

    private void OnShootFinish()
    {
        var rect = footballGameMgr.Football.GetComponent<RectTransform>();
        // Resets z to 0 whatever the animation left, keeping the ball on the UI plane.
        rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, 0f);
        footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.Booing);
        // A fail video plays only while MissVideoPlayCount is positive, and each play uses one;
        // RecordResult then waits for the video's callback.
        if (footballGameMgr.MissVideoPlayCount > 0)
        {
            footballGameMgr.MissVideoPlayCount -= 1;
            footballGameMgr.VideoPlayer.PlayFailScoreVideo(() =>
            {
                footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.RecordResult);
            });

        }
        else
        {
            footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.RecordResult);
        }
    }

    public override void Tick()
    {
        base.Tick();
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
