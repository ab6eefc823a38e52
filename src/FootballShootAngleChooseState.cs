/*
 * Game state in which a timing circle animates on the ball until the player presses Space. The
 * circle's progress at that moment is graded into thirds, stored on the manager as
 * shootAngleResult, and the game moves on to strength choice. Entering the state shows and starts
 * the circle and changes the on-screen tip.
 */
using UnityEngine;
using DG.Tweening;

public class FootballShootAngleChooseState : FootBallStatesBase
{
    public FootballShootAngleChooseState(FootballGameMgr mgr) : base(mgr)
    {
    }
    public override void OnEnter()
    {
        footballGameMgr.Football.AngleCircleAnimator.gameObject.SetActive(true);
        footballGameMgr.Football.StartAngleCircleAnimation();
        footballGameMgr.Tips.ChangeTip(FootballGameTips.TipsType.ChooseKickTime);
    }

    public override void Tick()
    {
        base.Tick();
        if (Input.GetKeyDown(KeyCode.Space))
        {
            footballGameMgr.Football.StopAngleCircleAnimation();
            float currentProgress = footballGameMgr.Football.GetAngleCircleProgress();
            // Progress 0.5 is not below 0.33 but is below 0.66, so Normal; exactly 0.66 or more
            // counts as Perfect.
            if (currentProgress<0.33f)
            {
                footballGameMgr.shootAngleResult = FootballGameMgr.EAngleResult.Bad;
            }
            else if (currentProgress<0.66f)
            {
                footballGameMgr.shootAngleResult = FootballGameMgr.EAngleResult.Normal;
            }
            else
            {
                footballGameMgr.shootAngleResult = FootballGameMgr.EAngleResult.Perfect;
            }
            footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootStrengthChoose);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        // Stopping again on exit covers leaving this state by some route other than the Space
        // press.
        footballGameMgr.Football.StopAngleCircleAnimation();
    }
}
