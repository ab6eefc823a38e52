/*
 * Runs the power step. OnEnter shows and starts the strength bar and switches the tip. A click or
 * Space stops the bar, grades the power and stores the grade. It then routes to ShootBreak or
 * ShootFinalCheck. OnExit hides the aiming UI.
 */
using UnityEngine;

public class FootballShootStrengthChooseState : FootBallStatesBase
{
    public FootballShootStrengthChooseState(FootballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        footballGameMgr.StrengthBar.gameObject.SetActive(true);
        footballGameMgr.StrengthBar.StartMove();
        
        //切换提示
        footballGameMgr.Tips.ChangeTip(FootballGameTips.TipsType.ChooseStrength);
    }

    public override void Tick()
    {
        base.Tick();
        if(Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            // 停止移动
            footballGameMgr.StrengthBar.StopMove();
            // 检查射门力度
            var strengthResult = footballGameMgr.StrengthBar.CheckStrengthResult();
            // Stored before the state change because the fail state picks its too-high or too-low
            // animation from it.
            footballGameMgr.strengthJudgeResult = strengthResult;
            // Too much power breaks through the obstacle or keeper only in the Wall or
            // Goalkeeper areas; other areas go to the final check.
            if (strengthResult == FootBallStrengthBar.StrengthJudgeResult.TooHigh)
            {
                if (footballGameMgr.shootAreaResult == FootballGameMgr.ShootAreaResult.Wall ||
                    footballGameMgr.shootAreaResult == FootballGameMgr.ShootAreaResult.Goalkeeper)
                {
                    footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootBreak);
                    return;
                }
            }
            // Every grade that does not break through, including Low, goes to the final check.
            footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootFinalCheck);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        // Hidden on exit whichever state follows, so both the break and final-check paths start
        // without aiming UI.
        footballGameMgr.StrengthBar.gameObject.SetActive(false);
        footballGameMgr.Football.AngleCircleAnimator.gameObject.SetActive(false);
        footballGameMgr.ShootTarget.gameObject.SetActive(false);
    }
}
