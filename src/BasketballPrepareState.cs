/*
 * On entry, plays the pass-ball video; when it ends, clears the last shot's results and visuals
 * and moves to the fly-in state.
 */
using UnityEngine;

public class BasketballPrepareState : BasketballStatesBase
{
    public BasketballPrepareState(BasketballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();

        _mgr.VideoPlayer.PlayPassBallVideo(() =>
        {
            Reset();
            _mgr.ChangeState(BasketballGameMgr.EBasketballGameState.FlyIn);
        });
    }

    public override void Tick()
    {
        base.Tick();
    }

    public override void OnExit()
    {
        base.OnExit();
    }


    private void Reset()
    {
        _mgr.ifAnglePerfect = false;
        _mgr.ifPowerPerfect = false;
        _mgr.Basketball.SetAngleCircleVisible(false);
        _mgr.Basketball.SetBasketballVisible(true);
        _mgr.PowerBar.SetVisible(false);
        _mgr.Basketball.Reset();
        _mgr.Basket.Reset();
        // The perfect zone shrinks at fixed shot counts: counts 0–1 use stage 1, counts 2–4 use
        // stage 2, and 5 onward use stage 3. Other counts keep the zone's size and position.
        if (_mgr.ShootCount == 0)
        {
            _mgr.PowerBar.SetPerfectBarStage(1);
        }
        else if (_mgr.ShootCount == 2)
        {
            _mgr.PowerBar.SetPerfectBarStage(2);
        }
        else if (_mgr.ShootCount == 5)
        {
            _mgr.PowerBar.SetPerfectBarStage(3);
        }
    }
}
