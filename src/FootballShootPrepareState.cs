/*
 * Prepares the next shot by zeroing CheckScore, hiding the angle circle, strength bar and shooter
 * image, and showing the next-ball tip. It then switches straight to ShootAreaChoose from inside
 * OnEnter.
 */
using UnityEngine;
using UnityEngine.UI;

public class FootballShootPrepareState : FootBallStatesBase
{
    public FootballShootPrepareState(FootballGameMgr mgr) : base(mgr) { }

    public override void OnEnter()
    {
        footballGameMgr.CheckScore = 0;
        footballGameMgr.Football.AngleCircleAnimator.gameObject.SetActive(false);
        footballGameMgr.StrengthBar.gameObject.SetActive(false);
        footballGameMgr.Shooter.GetComponent<Image>().enabled = false;
        footballGameMgr.Tips.ChangeTip(FootballGameTips.TipsType.NextBall);
        footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootAreaChoose);
    }
    public override void Tick()
    {
        base.Tick();
    }
    public virtual void OnExit()
    {
    }

}
