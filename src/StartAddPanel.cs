/*
 * Handles the enter and quit buttons of the title panel. Entering saves a flag that StartPanel
 * checks and may unlock an achievement. On Steam, it stops with a tip until the platform is
 * initialized and the account subscribed; otherwise it opens the login panel. Quitting asks for
 * confirmation through a pop-up whose action calls Application.Quit.
 */
using SUIFW;
using UnityEngine;
using UnityEngine.UI;
using TMPro;




public class StartAddPanel : BaseUIForms

{
    public Button enterBtn;
    public Button exitBtn;


    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        enterBtn.onClick.AddListener(OnClickEnterButton);
        exitBtn.onClick.AddListener(OnQuitClick);
    }

    private void OnClickEnterButton()
    {
        // StartPanel reads this key with ES3.KeyExists on each enable.
        ES3.Save("ShowStartPanelJumpBtn", true);
        // Achievement 70 is granted only when exactly 69 are already unlocked.
        if(DataManager.Instance.unlockAchievementList.Count == 69)
        {
            MonoSingleton<GlobalManager>.Instance.achievementManager.UnlockAchievement(70);
        }

        if (GlobalConfig.Instance.platform == Platform.Steam)
        {

            if (!MonoSingleton<GlobalManager>.Instance.steamInitialized)
            {
                UIManager.Instance.ShowTipText(14009);
                return;
            }
            if (!MonoSingleton<GlobalManager>.Instance.isSubscribed)
            {
                UIManager.Instance.ShowTipText(14010);
                return;
            }


        }
        else if (GlobalConfig.Instance.platform == Platform.Epic) 
        {
            // The Epic branch only logs epicCheck and does not stop the login panel from opening.
            print(MonoSingleton<GlobalManager>.Instance.epicCheck);
        }

        UIManager.Instance.ShowUIForms(UIConst.LoginPanel);
    }
    private void OnQuitClick()
    {
        void QuitGame()
        {
            Application.Quit();
        }
       
        // QuitGame is passed to the pop-up as a System.Action, with null as the last argument.
        UIManager.Instance.ShowUIForms("PopUpPanel", LocalizationMgr.GetWordByDirect(15049), (System.Action)QuitGame, null);
    }
}
