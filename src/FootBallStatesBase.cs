/*
 * Base for football game states: each keeps its manager and overrides enter, tick and exit hooks,
 * which default to empty.
 */
using UnityEngine;

public abstract class FootBallStatesBase
{
    protected FootballGameMgr footballGameMgr;

    protected FootBallStatesBase(FootballGameMgr mgr)
    {
        footballGameMgr = mgr;
    }

    public virtual void OnEnter() { }
    public virtual void Tick() { }
    public virtual void OnExit() { }
}
