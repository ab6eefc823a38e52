/*
 * Tip popup for the music game: it ignores Display's arguments, binds its three texts to the tip
 * language IDs of config 3 and pauses the game. The close button closes the popup and then
 * unpauses.
 */
using SUIFW;
using UnityEngine.UI;
using TMPro;

public class MusicGameTipPanel : BaseUIForms
{
    public Button closeBtn;

    public TMP_Text tip1;
    public TMP_Text tip2;
    public TMP_Text tip3;


    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        closeBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.CloseOrReturnUIForms("MusicGameTipPanel");
            MessageCenter.SendMessage("PauseGame", false);
        });
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        // Fixed config ID 3; TipsLanguageId needs at least three entries for the three bindings
        // below.
        var cfg = MiniGameCfgMgr.Instance.GetDataByID(3);

        MessageCenter.SendMessage("PauseGame", true);
        LocalizationMgr.AddTextNotfication(tip1.gameObject, cfg.TipsLanguageId[0]);
        LocalizationMgr.AddTextNotfication(tip2.gameObject, cfg.TipsLanguageId[1]);
        LocalizationMgr.AddTextNotfication(tip3.gameObject, cfg.TipsLanguageId[2]);
    }
}
