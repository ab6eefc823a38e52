/*
 * Holds no behavior: its hooks are empty, and fail animations pass through it before RecordResult.
 */
using UnityEngine;

public class FootballShootFinishState : FootBallStatesBase
{
    public FootballShootFinishState(FootballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
    }

    public override void Tick()
    {
        base.Tick();
    }

    public override void OnExit()
    {
        
    }
}
