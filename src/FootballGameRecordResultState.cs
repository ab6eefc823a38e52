/*
 * Records one finished shot, then either waits for a key or click to go to Reset for the next ball
 * or, after the last shot, moves to GameFinish after a delay.
 */
using UnityEngine;

public class FootballGameRecordResultState : FootBallStatesBase
{
    /// <summary>
    /// Blocks the Tick input check during the delay before GameFinish, so a click then cannot send
    /// the game to Reset.
    /// </summary>
    private bool ignoreInput;

    public FootballGameRecordResultState(FootballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        ignoreInput = false;
        //记录投球结果
        UnityEngine.Debug.Log("记录投篮结果");
        footballGameMgr.ShootCount++;
        // 检查是否完成所有轮次
        if (footballGameMgr.ShootCount >= footballGameMgr.totalShootCount)
        {
            ignoreInput = true;
            footballGameMgr.DelayAction(1, () =>
             {
                 ignoreInput = false;
                 footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.GameFinish);
             });

        }
        else
        {
            footballGameMgr.Tips.ChangeTip(FootballGameTips.TipsType.NextBall);
        }
    }


    public override void Tick()
    {
        base.Tick();
        if (!ignoreInput)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
            {
                // 如果没完成所有轮次，切换下一球
                footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.Reset);
            }
        }
    }
    public override void OnExit()
    {
        base.OnExit();
    }
}
