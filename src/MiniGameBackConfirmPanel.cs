/*
 * Exit confirmation shown during a mini-game: opening it pauses the game and clears isPlaying. No
 * restores both and closes the popup. Yes ends the game as a click-exit and returns to the
 * story-line detail of the current character.
 */
using UnityEngine;
using SUIFW;
using UnityEngine.UI;

public class MiniGameBackConfirmPanel : BaseUIForms
{
    public Button yesBtn;
    public Button noBtn;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;

        yesBtn.onClick.AddListener(OnClickBackConfirmYesBtn);
        noBtn.onClick.AddListener(OnClickBackConfirmNoBtn);
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = false;
        MessageCenter.SendMessage("PauseGame", true);
    }

    /// <summary>
    /// Unpauses before sending OnGameEnd. It then closes this popup, the running game's panel named
    /// by miniGameCfg.GameInfo and any GameWin panel, and opens the character's
    /// StoryLineDetailPanel.
    /// </summary>
    private void OnClickBackConfirmYesBtn()
    {
        MessageCenter.SendMessage("PauseGame", false);
        MessageCenter.SendMessage("OnGameEnd", GameEndType.ClickExit);
        UIManager.Instance.CloseOrReturnUIForms("MiniGameBackConfirmPanel");
        UIManager.Instance.CloseOrReturnUIForms(MonoSingleton<GlobalManager>.Instance.videoManager.miniGameCfg.GameInfo);
        UIManager.Instance.CloseOrReturnUIForms("GameWin");
        var card = CharacterCardCfgMgr.Instance.GetDataByID(MonoSingleton<GlobalManager>.Instance.videoManager.GetCurCharacterData().characterID);
        UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel, card);
    }

    private void OnClickBackConfirmNoBtn()
    {
        // Restores the flag that Display cleared, so the game counts as in play again.
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = true;
        MessageCenter.SendMessage("PauseGame", false);
        UIManager.Instance.CloseOrReturnUIForms("MiniGameBackConfirmPanel");
    }

}
