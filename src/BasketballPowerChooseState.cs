/*
 * Starts the power meter from the bottom on entry. The first left click stops it, stores whether
 * the arrow was in the perfect zone, and moves on to judging the shot.
 */
using UnityEngine;

public class BasketballPowerChooseState : BasketballStatesBase
{
    bool isMoving;
    
    public BasketballPowerChooseState(BasketballGameMgr basketballGameMgr) : base(basketballGameMgr)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        isMoving = false;
        _mgr.PowerBar.Reset();
        _mgr.PowerBar.SetVisible(true);
        isMoving = true;
        _mgr.PowerBar.StartMoving();
    }

    public override void Tick()
    {
        base.Tick();
        // isMoving lets only the first click count, because the stop callback changes state during
        // that same call.
        if (isMoving && Input.GetMouseButtonDown(0))
        {
            isMoving = false;
            _mgr.PowerBar.StopAndCheckPerfect(OnPointerMoveStop);
        }

    }

    public override void OnExit()
    {
        base.OnExit();

    }

    public void OnPointerMoveStop(bool isPerfect)
    {
        Debug.Log(isPerfect);
        _mgr.ifPowerPerfect = isPerfect;
        _mgr.ChangeState(BasketballGameMgr.EBasketballGameState.ResultJudge);
    }
}
