/*
 * On entry, shows the number of made shots on the panel; the other hooks only defer to the base
 * class.
 */
using UnityEngine;

public class BasketballGameOver : BasketballStatesBase
{
    public BasketballGameOver(BasketballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _mgr.Panel.SetScore(_mgr.ShootInCount);
    }

    public override void Tick()
    {
        base.Tick();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void PlayVideo()
    {
    }
}
