/*
 * On entry, hides the target, angle circle and strength bar, then calls ShootFootball once. The
 * returned sequence is not kept, and this state makes no state change itself.
 */
using UnityEngine;

public class FootballShootState : FootBallStatesBase
{
    private FootballController football;
    public FootballShootState(FootballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        football = footballGameMgr.Football;
        footballGameMgr.ShootTarget.gameObject.SetActive(false);
        football.AngleCircleAnimator.gameObject.SetActive(false);
        footballGameMgr.StrengthBar.gameObject.SetActive(false);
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

    private void Shoot()
    {
        footballGameMgr.ShootFootball();
    }
}
