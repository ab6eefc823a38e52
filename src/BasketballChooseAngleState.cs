/*
 * Each frame while active, converts the mouse into the ball's local space and aims the ball's
 * arrow there. On a left click it records whether the angle was perfect and moves to power
 * selection.
 */
using UnityEngine;
using SUIFW;

public class BasketballChooseAngleState : BasketballStatesBase
{
    Vector2 mousePos;
    RectTransform rectTransform;
    private Camera mainCamera;
    
    public BasketballChooseAngleState(BasketballGameMgr mgr) : base(mgr)
    {
    }

    public override void OnEnter()
    {
        // The UI camera is fetched on the first entry and cached for later entries.
        if (mainCamera == null)
        {
            mainCamera = UIManager.Instance.UICameraNode;
        }
        
        base.OnEnter();
        rectTransform = _mgr.Basketball.GetComponent<RectTransform>();
        _mgr.Basketball.SetAngleCircleVisible(true);
    }

    public override void Tick()
    {
        base.Tick();
        // The screen position becomes a point relative to the ball's own RectTransform, so the
        // arrow and the perfect-area test both work in the ball's coordinates.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, Input.mousePosition, mainCamera, out mousePos);


        //把箭头对准鼠标的位置
        _mgr.Basketball.SetArrowPointTo(mousePos);

        //如果玩家点击，即指定角度
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            _mgr.ifMousePressed = true;
            //判断玩家是否指定完美角度
            _mgr.ifAnglePerfect = _mgr.Basketball.IsPointInPerfectAngleArea(mousePos);

            _mgr.ChangeState(BasketballGameMgr.EBasketballGameState.ChoosePower);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        _mgr.Basketball.SetAngleCircleVisible(false);
    }

    private void PlayVideo()
    {
    }
}
