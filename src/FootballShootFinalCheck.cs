/*
 * Decides goal or failure once power is chosen outside the break case. CalScore updates
 * CheckScore, and any score under 15 fails. Otherwise, Perfect and Normal areas each roll against
 * their own rate, and a failed roll sets the save flag and fails. All other cases go to
 * ShootSuccess.
 */
using UnityEngine;

public class FootballShootFinalCheck : FootBallStatesBase
{
    public FootballShootFinalCheck(FootballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        footballGameMgr.Tips.CloseTip();
        footballGameMgr.CalScore();
        if (footballGameMgr.CheckScore < 15)
        {
            footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootFail);
        }
        else
        {
            var shotArea = footballGameMgr.shootAreaResult;
            if (shotArea == FootballGameMgr.ShootAreaResult.Perfect)
            {
                // Random.Range with floats includes both ends; with a rate of 0.8, rolls of 0.8 or
                // more, about 20 percent, become saves.
                if (Random.Range(.0f, 1f) >= footballGameMgr.perfectGoalkeeperSuccessRate)
                {
                    // The flag makes the fail state play the keeper save instead of a miss.
                    footballGameMgr.isSafeAreaButSaved = true;
                    footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootFail);
                    return;
                }
            }
            else if (shotArea == FootballGameMgr.ShootAreaResult.Normal)
            {
                if (Random.Range(.0f, 1f) >= footballGameMgr.normalGoalkeeperSuccessRate)
                {
                    footballGameMgr.isSafeAreaButSaved = true;
                    footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootFail);
                    return;
                }
            }
            // Areas other than Perfect and Normal, such as Wall, score here without any roll.
            footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootSuccess);
        }
    }

    public override void Tick()
    {
        base.Tick();
    }

    public override void OnExit()
    {
        
    }
}
