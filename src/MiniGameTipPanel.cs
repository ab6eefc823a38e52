/*
 * Pre-game tip popup built from a MiniGameCfg passed as list[0]: it shows three tip images and
 * localized texts, pauses the game, and shows the love line only when the config has a nonzero
 * love value. Closing, by button or Escape, unpauses, sends StartCountDown and also closes
 * EliminateGameTipPanel.
 */
using UnityEngine;
using SUIFW;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class MiniGameTipPanel : BaseUIForms
{
    public List<Image> pictures = new List<Image>();
    public List<TMP_Text> tipsTexts = new List<TMP_Text>();
    public Button closeBtn;

    public TMP_Text loveText;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        closeBtn.onClick.AddListener(OnCloseTipPanel);
    }

    public override void Display(params object[] list)
    {
        base.Display(list);

        var cfg = (MiniGameCfg)list[0];

        // The count is fixed at three, so pictures, tipsTexts, TipsImage and TipsLanguageId each
        // need at least three entries; images load from the MiniGameTipPanel resource folder.
        for (int i = 0; i < 3; i++)
        {
            pictures[i].sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite("MiniGameTipPanel" + "/" + cfg.TipsImage[i]);
            pictures[i].SetNativeSize();
            LocalizationMgr.AddTextNotfication(tipsTexts[i].gameObject, cfg.TipsLanguageId[i]);
        }

        MessageCenter.SendMessage("PauseGame", true);

        bool isExistLove = false;
        // Any single nonzero value sets the flag; an empty list leaves loveText hidden.
        foreach (var item in cfg.LoveValue)
        {
            if (item == 0) continue;
            isExistLove = true;
        }
        if (isExistLove)
        {
            loveText.gameObject.SetActive(true);
        }
        else
        {
            loveText.gameObject.SetActive(false);
        }

    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // GetKeyDown fires once per press, so holding Escape closes the panel only once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnCloseTipPanel();
        }
    }

    private void OnCloseTipPanel()
    {
        MessageCenter.SendMessage("PauseGame", false);
        MessageCenter.SendMessage("StartCountDown");
        UIManager.Instance.CloseOrReturnUIForms("MiniGameTipPanel");
        UIManager.Instance.CloseOrReturnUIForms("EliminateGameTipPanel");
    }


}
