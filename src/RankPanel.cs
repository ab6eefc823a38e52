/*
 * Pop-up that shows the top four characters by popularity in the fixed buttons under top. Awake
 * fills those buttons from local data, then requests the rank list and the player's vote count
 * from the server. While the panel is enabled it listens for messages. The ranking and popularity
 * messages refill the buttons from DataManager's ranking, and the coin message updates the
 * achievement coin text.
 */
using System.Collections.Generic;
using System.Linq;
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排行界面
/// </summary>
public class RankPanel : BaseUIForms
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button backBtn;

    /// <summary>
    /// 排行按钮
    /// </summary>
    public List<RankBtnItem> rankBtns = new List<RankBtnItem>();

    public GameObject rankBtnPrefab;
    public RectTransform content;
    public RectTransform top;

    /// <summary>
    /// 成就币数量
    /// </summary>
    public TMP_Text achievementCoinCount;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Translucence;
        backBtn.onClick.AddListener(OnClickBackButton);
        // Init runs before the requests are sent, so the buttons first show local data; later
        // refresh messages overwrite them.
        Init();
        GlobalManager.Instance.httpManager.SendGetRankListRequest();

        GlobalManager.Instance.httpManager.SendGetPlayerVoteCountRequest();
    }

    public void OnEnable()
    {
        MessageCenter.AddMsgListener("RefreshAchievementPanel", OnRefreshAchievementPanel);
        MessageCenter.AddMsgListener("UpdateAchievementCoinText", OnUpdateAchievementCoinText);
        
        // Popularity updates use the same handler as the achievement refresh.
        MessageCenter.AddMsgListener("UpdatePopularityValue", OnRefreshAchievementPanel);
    }

    public void OnDisable()
    {
        // Removing the listeners on disable means a hidden panel reacts to none of these messages.
        MessageCenter.RemoveMsgListener("RefreshAchievementPanel", OnRefreshAchievementPanel);
        MessageCenter.RemoveMsgListener("UpdateAchievementCoinText", OnUpdateAchievementCoinText);
        
        MessageCenter.RemoveMsgListener("UpdatePopularityValue", OnRefreshAchievementPanel);
    }

    /// <summary>
    /// Fills the first four children of top, so top needs at least four children. Buttons are
    /// appended to rankBtns, which OnRefreshAchievementPanel later reuses by position.
    /// </summary>
    public void Init()
    {
        // With fewer than four known characters, the first four configs are shown as unlocked with
        // ranks 1 to 4. They are also seeded into DataManager with popularity 9, 8, 7 and 6: i is
        // incremented first, so the first one gets 10 - 1.
        if (DataManager.Instance.characterDict.Count < 4)
        {
            int i = 0;
            foreach (RankCfg _rankCfg in RankCfgMgr.Instance.Dict.Values)
            {
                if (i < 4)
                {
                    GameObject go = top.GetChild(i).gameObject;
                    go.SetActive(true);
                    RankBtnItem item = go.GetComponent<RankBtnItem>();
                    item.Init(_rankCfg.ID, true, i + 1);
                    rankBtns.Add(item);
                    i++;
                
                    RankInfo ri = new RankInfo();
                    ri.Id = _rankCfg.ID;
                    ri.AllPopularityValue = 10-i;
                    DataManager.Instance.SetCharacterInfo(_rankCfg.ID, ri);
                }
            }
        }
        else
        {
            // Otherwise the known characters are sorted by total popularity, highest first. The
            // top four are shown with their popularity, and contribution data is requested for
            // each.
            Dictionary<int, RankInfo> result=
                   DataManager.Instance.characterDict.OrderByDescending(p =>
                       p.Value.AllPopularityValue).ToDictionary(o => o.Key, o => o.Value);
            
            
            int i = 0;
            foreach (RankInfo _rankInfo in result.Values)
            {
                if (i < 4)
                {
                    GlobalManager.Instance.httpManager.SendGetContributionInformation(_rankInfo.Id);
                    GameObject go = top.GetChild(i).gameObject;
                    go.SetActive(true);
                    RankBtnItem item = go.GetComponent<RankBtnItem>();
                    item.Init(_rankInfo.Id, true, i + 1,_rankInfo.AllPopularityValue);
                    rankBtns.Add(item);
                    i++;
                }
            }
        }
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
    }
    

    private void OnUpdateAchievementCoinText(params object[] kv)
    {
        achievementCoinCount.text = (DataManager.Instance.AchievementCoinCount).ToString();
    }



    private void OnRefreshAchievementPanel(params object[] kv)
    {
        Dictionary<int, RankInfo> result=
            DataManager.Instance.GetRankByPopularity();

        int i = 0;
        // The top buttons show the first entries of the ranking; the rest have no button.
        foreach (RankInfo _sceneInfo in result.Values)
        {
            if (i >= rankBtns.Count) break;
            // Here the rank and unlock state come from the ranking data, not from the loop
            // position.
            rankBtns[i].Init(_sceneInfo.Id, _sceneInfo.IsUnlock,_sceneInfo.Rank,_sceneInfo.AllPopularityValue);
            i++;
        }
    }

    private void OnClickBackButton()
    {
        UIManager.Instance.CloseOrReturnUIForms("RankPanel");
    }
    

}
