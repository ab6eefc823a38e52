/*
 * Base for the game states: it keeps the shared manager and offers empty OnEnter, Tick and OnExit
 * hooks for subclasses to override.
 */
using DG.Tweening;
using UnityEngine;


public abstract class BasketballStatesBase
{
    protected BasketballGameMgr _mgr;

    protected BasketballStatesBase(BasketballGameMgr mgr)
    {
        _mgr = mgr;
    }

    public virtual void OnEnter()
    {
        
    }

    public virtual void Tick()
    {
        
    }

    public virtual void OnExit()
    {
        
    }
}
