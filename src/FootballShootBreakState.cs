/*
 * Plays the shot that breaks through. OnEnter reads the area chosen while aiming. Wall breaks the
 * obstacle and scores. Goalkeeper has an even chance of scoring with the keeper flying into the
 * goal, or of the keeper flying away while the ball bounces to a random landing point without a
 * goal. Each branch extends the sequence from ShootFootball, waits one second, then switches to
 * RecordResult.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Entered only from power choice when power is TooHigh and the area is Wall or Goalkeeper;
/// every branch ends in RecordResult.
/// </summary>
public class FootballShootBreakState : FootBallStatesBase
{
    public FootballShootBreakState(FootballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        footballGameMgr.Tips.CloseTip();
        var shootArea = footballGameMgr.shootAreaResult;
        switch (shootArea)
        {
            //普通射击成功区
            case FootballGameMgr.ShootAreaResult.Wall:
                BreakWall();
                break;
            //门将负责区
            case FootballGameMgr.ShootAreaResult.Goalkeeper:
                // Random.Range with ints excludes the upper bound, so this yields 0 or 1, each
                // half the time.
                if (Random.Range(0, 2) == 0)
                {
                    ShootInWithGoalkeeper();
                }
                else
                {
                    BlockedAndGoalkeeperFlyAway();
                }
                break;
            default:
                break;
        }
    }

    public override void Tick()
    {
        base.Tick();
    }

    public override void OnExit()
    {
    }

    //冰淇淋被击穿
    private void BreakWall()
    {
        // Steps appended here run after whatever ShootFootball already queued in the returned
        // sequence.
        var sequence = footballGameMgr.ShootFootball();
        sequence.AppendCallback(() =>
        {
            //音效播放
            if (footballGameMgr.Obstacle.TypeOfObstacle == FootballObstacle.ObstacleType.Cream)
            {
                footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.IceCreamBreak);
            }
            else
            {
                footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.DummyBreak);
            }
            //播放冰淇淋被击穿动画
            footballGameMgr.Obstacle.PlayBrokenAnimation();
            footballGameMgr.Goalkeeper.PlayShockAnimation();
            OnBreakShootIn();
        });
        // Holds the state change for one second after the goal effects start.
        sequence.AppendInterval(1f);
        sequence.AppendCallback(OnShootFinish);
    }

    //被门将拦住，门将飞进球门
    private void ShootInWithGoalkeeper()
    {
        var sequence = footballGameMgr.ShootFootball();
        sequence.AppendCallback(() =>
        {
            //音效播放
            footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.Booing);
            footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.GoalkeeperFly);
            //播放门将飞进球门动画
            footballGameMgr.Goalkeeper.PlayFlyInAnimation();
            OnBreakShootIn();
        });
        sequence.onComplete += () =>
        {
            
        };
        sequence.AppendInterval(1f);
        sequence.AppendCallback(OnShootFinish);
    }

    //击穿进球
    private void OnBreakShootIn()
    {
        // Scoring steps shared by both branches that score: sounds, goal and screen effects,
        // hiding the ball and raising ShootInCount.
        footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.Goal);
        footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.Cheering);
        footballGameMgr.Goal.Goal();
        footballGameMgr.SetShootScreenEffect(true, 2f);
        footballGameMgr.Football.SetBallVisible(false);
        footballGameMgr.ShootInCount++;
    }
    
    //被门将拦住，门将飞走,足球反弹
    private void BlockedAndGoalkeeperFlyAway()
    {
        // Picks a uniform random point in the landing rect, centred on its local origin; with
        // width 200, x falls between -100 and 100.
        var blockedLandArea = footballGameMgr.BlockedLandArea;
        float areaWidth = blockedLandArea.rect.width;
        float areaHeight = blockedLandArea.rect.height;
        float randomX = Random.Range(-areaWidth / 2, areaWidth / 2);
        float randomY = Random.Range(-areaHeight / 2, areaHeight / 2);

        var randomPoint = new Vector2(randomX, randomY);
        // TransformPoint turns the local offset into a world position for DOMove.
        Vector2 landingPoint = blockedLandArea.TransformPoint(randomPoint);
        
        var sequence = footballGameMgr.ShootFootball();
        sequence.AppendCallback(() =>
        {
            //音效播放
            footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.Booing);
            footballGameMgr.AudioPlayer.PlaySFX(FootballGameAudioPlayer.SFXType.GoalkeeperFly);
            //播放门将飞走动画
            footballGameMgr.Goalkeeper.PlayFlyAwayAnimation();
        });
        // Appended after the keeper callback, so the bounce starts once it runs; on completion the
        // ball's z is reset to 0 and its normal animation resumes.
        sequence.Append(footballGameMgr.Football.transform.DOMove(landingPoint, footballGameMgr.blockedTime).SetEase(Ease.Linear).OnComplete(()=>
        {
            var rect = footballGameMgr.Football.GetComponent<RectTransform>();
            rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, 0f);
            footballGameMgr.Football.PlayNormalAnimation();
        }));
        // Join runs the shrink to 0.7 alongside the bounce, timed by shootTime rather than
        // blockedTime.
        sequence.Join(footballGameMgr.Football.transform.DOScale(0.7f, footballGameMgr.shootTime).SetEase(Ease.OutQuad));

        sequence.AppendInterval(1f);
        sequence.AppendCallback(OnShootFinish);
    }

    private void OnShootFinish()
    {
        // Every branch of this state ends here after its one-second wait.
        footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.RecordResult);
    }
}
