/*
 * Runs the aiming step. OnEnter shows the tip, hides the angle circle and strength bar, shows the
 * target and marks it unconfirmed. Each Tick moves the target to the mouse within the game panel.
 * A click or Space grades the target point and switches to ShootFail on Miss or to
 * ShootStrengthChoose otherwise. OnExit marks the target confirmed.
 */
using DG.Tweening;
using SUIFW;
using UnityEngine;

public class FootballShootAreaChooseState : FootBallStatesBase
{
    /// <summary>
    /// Set from the manager's ShootTarget in OnEnter, so Tick and OnExit move that same object.
    /// </summary>
    private Transform shootTarget;

    public FootballShootAreaChooseState(FootballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // 切换提示
        footballGameMgr.Tips.ChangeTip(FootballGameTips.TipsType.ChooseShootPoint);
        shootTarget = footballGameMgr.ShootTarget;
        footballGameMgr.Football.AngleCircleAnimator.gameObject.SetActive(false);
        footballGameMgr.StrengthBar.gameObject.SetActive(false);
        shootTarget.gameObject.SetActive(true);
        footballGameMgr.SetShootTargetWaitedToBeConfirmed();
    }

    public override void Tick()
    {
        base.Tick();
        // The screen point is converted through the UI camera into the panel's local space; z is
        // kept, so only x and y follow the cursor.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(footballGameMgr.GamePanelRectTransform, Input.mousePosition,
                UIManager.Instance.UICameraNode, out Vector2 localPoint))
        {
            shootTarget.localPosition = new Vector3(localPoint.x, localPoint.y, shootTarget.localPosition.z);
        }
        else
        {
            Debug.LogError("ScreenPointToLocalPointInRectangle failed!");
        }

        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            var result = footballGameMgr.GetShootResultViaShootTarget();
            // Stored on the manager before the state change so the strength, final-check and fail
            // states can branch on the area.
            footballGameMgr.shootAreaResult = result;
            if (result == FootballGameMgr.ShootAreaResult.Miss)
            {
                footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootFail);
            }
            else
            {
                footballGameMgr.ChangeState(FootballGameMgr.EFootBallGameState.ShootStrengthChoose);
            }
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        footballGameMgr.SetShootTargetConfirmed();
        footballGameMgr.ShootTarget.position = shootTarget.position;
    }
}
