/*
 * Hosts the phone pop-up and switches among its four content views: main, address book, call and
 * memorandum. In Awake it hands itself to each view so they can switch back. Display picks the
 * first view from an integer code. It then uses the current movie clip's OpenPhone flag to decide
 * whether calls are allowed and the close button is shown. When calls are not allowed it pauses
 * the game, and Hiding unpauses it.
 */
using SUIFW;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 手机界面面板
/// </summary>
public class PhoneViewPanel : BaseUIForms
{
    public PhoneMainContent mainContent;
    public PhoneAddressbookContent addressbookContent;
    public PhonePanel phonePanel;
    public PhoneMemorandumContent memorandumContent;
    public PhoneGuidePanel phoneGuidePanel;
    public GameObject phoneContentParent;
    public Button closeBtn;
    public int curSelectCharacter;
    public bool isCanCall;
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;

        mainContent.InitData(this);
        addressbookContent.InitData(this);
        phonePanel.InitData(this);
        memorandumContent.InitData(this);
        // Unscaled time lets the panel keep animating even when Time.timeScale is zero.
        transform.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        closeBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.CloseOrReturnUIForms("PhoneViewPanel");
            UIManager.Instance.CloseOrReturnUIForms("GameWin");//如果退出立刻关闭正在任务进行结算图片

            // After closing, reopens the story-line form for the current character, without the
            // extra true flag that the main view passes.
            CharacterCardCfg pointCharacter = CharacterCardCfgMgr.Instance.GetDataByID(GlobalManager.Instance.videoManager.GetCurCharacterData().characterID);
            UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel, pointCharacter);
        });
    }

    public override void Display(params object[] list)
    {
        base.Display(list);

        // list[0] must be a boxed int. A value of 1 shows the main view; 2 shows the call screen
        // if a call is pending, otherwise the address book; 5 shows the memorandum. Any other
        // value leaves the views as they are.
        int type = (int)list[0];
        if (type == 1)//主界面
        {
            ShowMainContent();
        }
        else if (type == 2)//地址簿
        {
            if (GlobalManager.Instance.videoManager.CheckHaveCall())//有未打的电话
            {
                ShowPhonePanel(true);
            }
            else
            {
                ShowAddressbookContent();
            }
        }
        else if (type == 5)
        {
            ShowMemorandumContent();
        }
        // Calls are allowed only when a current clip exists and its OpenPhone is 1. In that case
        // the guide is shown whenever no PhoneGuide key exists in ES3 storage.
        if (MonoSingleton<GlobalManager>.Instance.videoManager.movieClipCfg != null && MonoSingleton<GlobalManager>.Instance.videoManager.movieClipCfg.OpenPhone == 1)
        {
            isCanCall = true;
            var haveShowGuide = ES3.KeyExists("PhoneGuide");
            if (haveShowGuide == false)
            {
                phoneGuidePanel.ShowUI(this);
            }
        }
        else
        {

            MessageCenter.SendMessage("PauseGame", true);//手机界面关闭，直接暂停游戏
            isCanCall = false;
        }
        // The close button is visible exactly when calls are allowed.
        closeBtn.gameObject.SetActive(isCanCall);
    }

    /// <summary>
    /// Each Show method turns on the shared parent, shows one view and hides the other three, so
    /// exactly one content view is active afterwards.
    /// </summary>
    public void ShowMainContent()
    {
        phoneContentParent.SetActive(true);
        mainContent.ShowUI();
        addressbookContent.gameObject.SetActive(false);
        phonePanel.gameObject.SetActive(false);
        memorandumContent.gameObject.SetActive(false);
    }

    public void ShowAddressbookContent()
    {
        phoneContentParent.SetActive(true);
        addressbookContent.ShowUI();
        mainContent.gameObject.SetActive(false);
        phonePanel.gameObject.SetActive(false);
        memorandumContent.gameObject.SetActive(false);
    }

    public void ShowPhonePanel(bool isShowCall = true)
    {
        phoneContentParent.SetActive(true);
        phonePanel.Init(null, isShowCall);
        mainContent.gameObject.SetActive(false);
        addressbookContent.gameObject.SetActive(false);
        memorandumContent.gameObject.SetActive(false);

    }

    public void ShowMemorandumContent()
    {
        phoneContentParent.SetActive(true);
        mainContent.gameObject.SetActive(false);
        addressbookContent.gameObject.SetActive(false);
        phonePanel.gameObject.SetActive(false);
        memorandumContent.ShowUI();
    }
    public void ShowPhoneContentParent(bool isShow)
    {
        phoneContentParent.SetActive(isShow);
    }

    public override void Hiding()
    {
        base.Hiding();
        // Sends the unpause message on every hide, whether or not Display paused the game.
        MessageCenter.SendMessage("PauseGame", false);
    }
}
