using SUIFW;
using TMPro;
using UnityEngine;
using Screen = UnityEngine.Device.Screen;

/// <summary>
/// Pop-up that pauses the game and waits for any input before jumping to the fixed ending clip from
/// DoubtJumpCfg 1.
/// </summary>
public class JumpFinalPanel : BaseUIForms
{
    public TextMeshProUGUI signatureTxt;
    public GameObject tips;

    DeadPanelCfg _deadPanelCfg;
    bool isEnd;

    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        // Penetrate lucency type, so no blocking mask is placed behind the panel.
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
    }
    
    public override void Display(params object[] list)
    {
        base.Display(list);
        MessageCenter.SendMessage("PauseGame", true);
    }
    public override void OnUpdate()
    {
        if (Input.anyKeyDown)
        {
            Jump();
        }
        // A left click is checked too, since anyKeyDown alone may not report mouse buttons on
        // every platform; a click that satisfies both checks jumps once.
        else if (Input.GetMouseButtonDown(0))
        {
            Jump();
        }
    }
    private void Jump()
    {
        // The panel closes and the game unpauses before the ending clip is requested.
        SUIFW.UIManager.Instance.CloseOrReturnUIForms(UIConst.JumpFinalPanel);
        MessageCenter.SendMessage("PauseGame", false);
        DoubtJumpCfg doubtJumpCfg = DoubtJumpCfgMgr.Instance.GetDataByID(1);
        MonoSingleton<GlobalManager>.Instance.videoManager.PlayNext(0, doubtJumpCfg.MovieClipId, true);
    }

}
