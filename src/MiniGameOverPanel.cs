/*
 * Result popup for a finished mini-game: Display takes the score and the calling panel's name,
 * maps the score to a tier from miniGameCfg.GameResult, unlocks matching achievements and fills
 * the three tip texts. Refresh builds the love-value line and runs again on localization changes
 * while the panel is enabled. Next reports the score through MiniGameReturn and closes this panel
 * along with the game panels.
 */
using UnityEngine;
using SUIFW;
using UnityEngine.UI;
using TMPro;

public class MiniGameOverPanel : BaseUIForms
{
    public Button btn;
    public TMP_Text btnText;
    public TMP_Text tip1;
    public TMP_Text tip2;
    public TMP_Text tip3;

    private int curScore;
    private string oriMiniGame;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        btn.onClick.AddListener(OnClickNextButton);
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        // Expects list[0] to be the int score and list[1] the name of the game panel that opened
        // this one; other types throw on the casts.
        curScore = (int)list[0];
        oriMiniGame = (string)list[1];
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = false;

        int index = 0;
        for(int i = 0; i < MonoSingleton<GlobalManager>.Instance.videoManager.miniGameCfg.GameResult.Count; i++)
        {
            // Each GameResult entry reads upper-lower, e.g. "100-60": a score of 75 satisfies 75
            // <= 100 and 75 >= 60, so that entry's index becomes the tier. The first match wins,
            // and index stays 0 if none matches.
            string[] split = MonoSingleton<GlobalManager>.Instance.videoManager.miniGameCfg.GameResult[i].Split('-');
            if(curScore <= int.Parse(split[0]) && curScore >= int.Parse(split[1]))
            {
                index = i;
                break;
            }
        }

        // Achievements under type key 1 carry the mini-game ID in Param[0] and the tier index in
        // Param[1]; each one matching this game and tier is unlocked.
        foreach (var info in MonoSingleton<GlobalManager>.Instance.achievementManager.achievementTypeToInfoDic[1])
        {
            if ((info.Param[0] == MonoSingleton<GlobalManager>.Instance.videoManager.miniGameCfg.ID) && (index == info.Param[1]))
            {
                MonoSingleton<GlobalManager>.Instance.achievementManager.UnlockAchievement(info.AchievementId);
            }
        }

        tip2.gameObject.SetActive(true);
        // Names not listed here leave tip2 visible with whatever text it last had.
        switch (oriMiniGame)
        {
            case "EliminateGamePanel":
                tip2.text = string.Format(LocalizationMgr.GetWordByDirect(15026), curScore);
                break;
            case "GoldGamePanel":
            case "BasketballGamePanel":
            case "FootballGamePanel":
                tip2.text = string.Format(LocalizationMgr.GetWordByDirect(15026), curScore);
                break;
            case "RacingGamePanel":
            case "CuttingClothesGamePanel":
                tip2.gameObject.SetActive(false);
                break;
            case "WaterPipeGamePanel":
                tip2.gameObject.SetActive(false);
                break;
            case "ColorFillingGamePanel":
                tip2.text = $"{curScore}%";
                break;
        }
        Refresh();

        // tip1 is set only when index is valid for both GameResult and GameOverTipLID, so a
        // shorter tip list leaves the previous text.
        if(MonoSingleton<GlobalManager>.Instance.videoManager.miniGameCfg.GameResult.Count > index && MonoSingleton<GlobalManager>.Instance.videoManager.miniGameCfg.GameOverTipLID.Count > index)
        {
            tip1.text = LocalizationMgr.GetWordByDirect(MonoSingleton<GlobalManager>.Instance.videoManager.miniGameCfg.GameOverTipLID[index]);
        }


    }

    private void OnEnable()
    {
        LocalizationMgr.Instance.RefreshHander += Refresh;
    }

    private void OnDisable()
    {
        LocalizationMgr.Instance.RefreshHander -= Refresh;

    }

    private void Refresh()
    {
        var loveGet = MonoSingleton<GlobalManager>.Instance.videoManager.GetLoveValueByScore(curScore);
        // A non-negative value gets an explicit plus, e.g. 5 shows ": +5" and 0 shows ": +0",
        // while -3 keeps its own minus as ": -3".
        var signState = ": +";
        if(loveGet < 0)
        {
            signState = ": ";
        }

        tip3.text = LocalizationMgr.GetWordByDirect(CharacterCardCfgMgr.Instance.GetDataByID(MonoSingleton<GlobalManager>.Instance.videoManager.curCharacterId).NameLID) + LocalizationMgr.GetWordByDirect(1320) + signState + MonoSingleton<GlobalManager>.Instance.videoManager.GetLoveValueByScore(curScore).ToString();
    }

    public override void Hiding()
    {
        base.Hiding();
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPauseGameGlobal = false;
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = false;
    }

    public void OnClickAgainButton()
    {
        MessageCenter.SendMessage("MiniGamePrepare");
        UIManager.Instance.CloseOrReturnUIForms("MiniGameOverPanel");
    }

    public void OnClickNextButton()
    {
        MonoSingleton<GlobalManager>.Instance.videoManager.MiniGameReturn(curScore);
        UIManager.Instance.CloseOrReturnUIForms("MiniGameOverPanel");
        UIManager.Instance.CloseOrReturnUIForms("EliminateGameOverPanel");
        UIManager.Instance.CloseOrReturnUIForms(oriMiniGame);
    }


}
