/*
 * Picks the shot's outcome from the angle and power flags set by the earlier states, then plays
 * the matching DOTween animation and audio. When the animation ends, it counts the shot and
 * returns to Prepare, or to GameOver after ten shots. A made shot, a rim hit and a miss each build
 * their own sequence, and each one ends with two bounces, a one-second pause and OnShootComplete.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BasketballResultJudgeState : BasketballStatesBase
{
    private bool ifShootIn;

    public BasketballResultJudgeState(BasketballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        ifShootIn = false;

        _mgr.AudioPlayer.PlayShootAudio();


        // Only a shot with both angle and power perfect counts as made and adds to ShootInCount.
        if (_mgr.ifAnglePerfect && _mgr.ifPowerPerfect)
        {
            ifShootIn = true;
            ShootSuccess();
            _mgr.ShootInCount++;
            return;
        }

        //Hit：角度好，力量差
        if (_mgr.ifAnglePerfect && !_mgr.ifPowerPerfect)
        {
            ShootHit();
            return;
        }

        //Empty：角度差，力量好
        if (!_mgr.ifAnglePerfect && _mgr.ifPowerPerfect)
        {
            ShootEmpty();
            return;
        }

        //角度力量都不好
        if (Random.Range(0, 2) == 0)
        {
            // When neither is perfect, the integer Random.Range(0, 2) returns 0 or 1, so this miss
            // and the rim hit below are equally likely.
            ShootEmpty();
            return;
        }

        ShootHit();
    }

    public override void Tick()
    {
        base.Tick();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void ShootSuccess()
    {
        // The ball curves through two control points to the shoot-in point over BallShootTime.
        var sequence = _mgr.Basketball.MoveBasketballBezier(_mgr.ballShootInPoint.anchoredPosition,
            new Vector2[] { _mgr.ballShootBezierPoint.anchoredPosition, _mgr.ballShootSecondBezierPoint.anchoredPosition },
            _mgr.BallShootTime);

        // The scale tween runs alongside the curve but outside the sequence, so it does not delay
        // the callbacks.
        _mgr.Basketball.rectTransform.DOScale(_mgr.Basketball.basketballShootEndScale, _mgr.BallShootTime);

        // When the ball reaches the hoop, the basket plays its shoot-in clip and the goal sound;
        // the ball then drops to the end point over 0.25 s.
        sequence.AppendCallback(() =>
        {
            _mgr.Basket.PlayBasketShootInAnim();
            _mgr.AudioPlayer.PlayGoalAudio();
        });

        sequence.Append(
            _mgr.Basketball.rectTransform
                .DOAnchorPos(new Vector2(_mgr.ballShootInEndPoint.anchoredPosition.x,
                    _mgr.ballShootInEndPoint.anchoredPosition.y), 0.25f)
                .SetEase(Ease.InQuad).OnComplete(() => { _mgr.AudioPlayer.PlayHitFloorAudio(); })
        );

        // Bounce heights halve, 60 then 30, and each bounce takes 0.5 s.
        sequence.Append(
            BasketballBounce(_mgr.ballShootInEndPoint.anchoredPosition, 60f)
        );
        sequence.Append(
            BasketballBounce(_mgr.ballShootInEndPoint.anchoredPosition, 30f)
        );

        sequence.AppendInterval(1f);
        sequence.onComplete += OnShootComplete;
    }

    private void ShootEmpty()
    {
        Sequence sequence = _mgr.Basketball.MoveBasketballBezier(_mgr.ballEmptyEndPoint.anchoredPosition,
            new Vector2[] { _mgr.ballEmptyBezierPoint.anchoredPosition, _mgr.ballEmptySecondBezierPoint.anchoredPosition },
            _mgr.BallShootTime);
        // On a miss, the floor sound is tied to the scale tween, which uses the same BallShootTime
        // as the curve.
        _mgr.Basketball.rectTransform.DOScale(_mgr.Basketball.basketballShootEndScale, _mgr.BallShootTime)
            .OnComplete(() => { _mgr.AudioPlayer.PlayHitFloorAudio(); });

        sequence.Append(
            BasketballBounce(_mgr.ballEmptyEndPoint.anchoredPosition, 60f)
        );
        sequence.Append(
            BasketballBounce(_mgr.ballEmptyEndPoint.anchoredPosition, 30f)
        );

        sequence.AppendInterval(1f);
        sequence.onComplete += OnShootComplete;
    }

    private void ShootHit()
    {
        var sequence = DOTween.Sequence();

        // Here the curve and the scale are joined in one sequence, and the blocked effect and rim
        // sound fire when the scale tween completes at the rim.
        sequence.Append(
            _mgr.Basketball.MoveBasketballBezier(_mgr.ballHitBasketPoint.anchoredPosition,
                new Vector2[]
                {
                    _mgr.ballHitBasketBezierPoint.anchoredPosition,
                    _mgr.ballHitBasketSecondBezierPoint.anchoredPosition
                }, _mgr.BallShootTime)
        );
        sequence.Join(
            _mgr.Basketball.rectTransform.DOScale(_mgr.Basketball.basketballShootEndScale, _mgr.BallShootTime)
                .OnComplete(() =>
                {
                    _mgr.BlockedEffectController.ShowBlockedEffect(_mgr.ballHitBasketPoint.anchoredPosition,
                        0.5f);
                    _mgr.AudioPlayer.PlayHitBasketAudio();
                })
        ); //弹飞动画

        // The rebound starts at the rim point with no delay and ends at the after-end point, where
        // the bounces follow.
        sequence.Append(
            _mgr.Basketball.MoveBasketballBezier(_mgr.ballHitBasketPoint.anchoredPosition,
                _mgr.ballHitBasketAfterEndPoint.anchoredPosition,
                new[]
                {
                    _mgr.ballHitBasketAfterBezierPoint.anchoredPosition,
                    _mgr.ballHitBasketAfterSecondBezierPoint.anchoredPosition
                }, _mgr.BallShootTime, 0).OnComplete(() => { _mgr.AudioPlayer.PlayHitFloorAudio(); }) // 掉落动画
        );

        _mgr.Basketball.rectTransform.anchoredPosition = _mgr.ShootPoint.anchoredPosition;
        sequence.Append(
            BasketballBounce(_mgr.ballHitBasketAfterEndPoint.anchoredPosition, 60f)
        );
        sequence.Append(
            BasketballBounce(_mgr.ballHitBasketAfterEndPoint.anchoredPosition, 30f)
        );

        sequence.AppendInterval(1f);
        sequence.onComplete += OnShootComplete;
    }

    private void OnShootComplete()
    {
        // This shot is counted before the check, so the tenth shot brings ShootCount to 10 and
        // ends the game; the logged misses are 10 minus ShootInCount.
        _mgr.ShootCount++;
        if (_mgr.ShootCount < 10)
        {
            Debug.Log("记录投篮结果");
            // The ball stays hidden until Prepare's reset shows it again.
            _mgr.Basketball.SetBasketballVisible(false);
            _mgr.ChangeState(BasketballGameMgr.EBasketballGameState.Prepare);
        }
        else
        {
            Debug.Log("结束投篮,投中： " + _mgr.ShootInCount + " 空投： " + (_mgr.ShootCount - _mgr.ShootInCount));
            _mgr.ChangeState(BasketballGameMgr.EBasketballGameState.GameOver);
        }
    }

    /// <summary>
    /// Builds a 0.5 s bounce: up by bounceHeight with OutQuad in 0.25 s, back down with InQuad in
    /// 0.25 s, then the floor sound. Callers append it to their own sequence.
    /// </summary>
    private Sequence BasketballBounce(Vector2 anchoredLandPos, float bounceHeight)
    {
        var sequence = DOTween.Sequence();

        sequence.Append(
            _mgr.Basketball.rectTransform.DOAnchorPos(
                new Vector2(anchoredLandPos.x, anchoredLandPos.y + bounceHeight), 0.25f).SetEase(Ease.OutQuad)
        );
        sequence.Append(
            _mgr.Basketball.rectTransform.DOAnchorPos(new Vector2(anchoredLandPos.x, anchoredLandPos.y),
                    0.25f)
                .SetEase(Ease.InQuad)
                .OnComplete(() => { _mgr.AudioPlayer.PlayHitFloorAudio(); })
        );
        return sequence;
    }
}
