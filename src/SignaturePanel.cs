/*
 * Pop-up that shows the description of the DeadPanelCfg passed to Display and waits for the
 * LessThanAsecond message. Once that message arrives it shows the tip, and any key or left click
 * then closes GameWin and opens StoryLineDetailPanel for the current character.
 */
using SUIFW;
using UnityEngine;
using TMPro;

public class SignaturePanel : BaseUIForms
{
    public TextMeshProUGUI signatureTxt;
    public GameObject tips;
    DeadPanelCfg _deadPanelCfg;
    private bool isEnd;
    private void Awake()
    {
        // Registers as a pop-up whose background lets input pass through.
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType  = UIFormsLucencyType.Penetrate;
    }
    
    public override void Display(params object[] list)
    {
        base.Display(list);
        // list[0] must be a DeadPanelCfg, or the cast throws.
        _deadPanelCfg = (DeadPanelCfg)list[0];

        // The raw Describe text is written first, then the text is bound to DescribeLID.
        signatureTxt.text = _deadPanelCfg.Describe;
        LocalizationMgr.AddTextNotfication(signatureTxt.gameObject, _deadPanelCfg.DescribeLID);
        // Reset on every display, so input is ignored until LessThanAsecond arrives again.
        tips.SetActive(false);
        isEnd = false;
        
        // Video 600406 resets both the current and the saved MovieClipID to 600103.
        if (GlobalManager.Instance.videoManager.curVideoId == 600406)
        {
            GlobalManager.Instance.videoManager.curVideoId = 600103;
            ES3.Save<int>("MovieClipID", 600103);
        }
    }

    public void OnEnable()
    {
        MessageCenter.AddMsgListener("LessThanAsecond", OnLessThanAsecond);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("LessThanAsecond", OnLessThanAsecond);
    }

    private void OnLessThanAsecond(object[] kv)
    {
        tips.SetActive(true);
        isEnd = true;
    }


    public override void OnUpdate()
    {
        // 用于检测任意键或鼠标左键点击
        if (isEnd)
        {
            // A left click also sets anyKeyDown, so the click branch runs only when the first did
            // not.
            if (Input.anyKeyDown)
            {
                UIManager.Instance.CloseOrReturnUIForms("GameWin");
                var cfg = CharacterCardCfgMgr.Instance.GetDataByID(GlobalManager.Instance.videoManager.GetCurCharacterData().characterID);
                UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel, cfg); //弹出详情信息
            }
            else if (Input.GetMouseButtonDown(0))
            {
                UIManager.Instance.CloseOrReturnUIForms("GameWin");
                var cfg = CharacterCardCfgMgr.Instance.GetDataByID(GlobalManager.Instance.videoManager.GetCurCharacterData().characterID);
                UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel, cfg); //弹出详情信息
            }
        }
        
        
    }
}
