/*
 * Fills one ranking button from a character's rank config and wires its click. A locked character
 * shows "???" with no avatar, and a click shows a tip. An unlocked one shows an avatar chosen by
 * rank, a localized name and its popularity. A click on it opens the character description and
 * requests contribution data for that character.
 */
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排行角色按钮
/// </summary>
public class RankBtnItem : MonoBehaviour
{
    /// <summary>
    /// Character ID from the last Init, read by the click handler.
    /// </summary>
    public int id;
    /// <summary>
    /// 界面跳转按钮
    /// </summary>
    public Button btn;
    /// <summary>
    /// 角色头像
    /// </summary>
    public Image avatar;
    /// <summary>
    /// 角色姓名
    /// </summary>
    public TMP_Text characterName;
    /// <summary>
    /// 角色排名
    /// </summary>
    public TMP_Text rankText;

    public TMP_Text popValue;

    public void Init(int characterId, bool isUnlock, int rank, int allPop = 0)
    {
        id = characterId;
        RankCfg _appearanceCfg = RankCfgMgr.Instance.GetDataByID(characterId);
        // With no config, nothing is changed, not even the rank text.
        if (_appearanceCfg == null) return;
        if (!isUnlock)
        {
            btn.onClick.RemoveAllListeners();
            avatar.gameObject.SetActive(false);
            characterName.text = "???";
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(OnClickUnlockButton);
        }
        else
        {
            print(rank);
            string avatarName = "Others";
            // Ranks 1, 3 and 4 use the TOP1 avatar variant, rank 2 uses TOP2, and any other rank
            // uses Others. The chosen name fills the config's RankAvatar format string.
            switch (rank)
            {
                case 1: case 3: case 4:
                    avatarName = "TOP1"; break;
                case 2: avatarName = "TOP2"; break;
            }

            avatar.gameObject.SetActive(true);
            avatar.sprite = GlobalManager.Instance.resourceManager.LoadSprite(string.Format(_appearanceCfg.RankAvatar, avatarName));
            LocalizationMgr.AddTextNotfication(characterName.gameObject, _appearanceCfg.NameLanguageId);

            
            popValue.text = allPop.ToString();
            // Listeners are cleared first so that calling Init again does not stack click
            // handlers.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(OnClickRankButton);
        }
        if (rankText != null)
        {
            // This text is optional; rank 3 shows "NO.3".
            rankText.text = $"NO.{rank}";
        }
    }

    private void OnClickRankButton()
    {
        UIManager.Instance.ShowUIForms("CharacterDescPanel", id);
        GlobalManager.Instance.httpManager.SendGetContributionInformation(id);
    }

    private void OnClickUnlockButton()
    {
        UIManager.Instance.ShowTipText(14011);
    }


}
