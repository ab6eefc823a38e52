/*
 * On entry, waits flyInDelayTime and then tweens the ball along a curve with one control point,
 * from the fly-in point to the shoot point. It switches to angle selection once the returned
 * sequence finishes.
 */
using DG.Tweening;
using UnityEngine;

public class BasketballFlyInState : BasketballStatesBase
{
    public BasketballFlyInState(BasketballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _mgr.Basketball.MoveBasketballBezier(_mgr.BallFlyInPoint.anchoredPosition,
            _mgr.ShootPoint.anchoredPosition,
            new Vector2[] { _mgr.BallFlyInBezierPoint.anchoredPosition }, _mgr.flyInTime,
            _mgr.flyInDelayTime).AppendCallback(() =>
        {
            // 篮球飞到投篮位置
            _mgr.ChangeState(BasketballGameMgr.EBasketballGameState.ChooseAngle);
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

    private void PlayVideo()
    {
    }
}
