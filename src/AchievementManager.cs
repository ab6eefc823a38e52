/*
 * Keeps the achievement book. Init groups every achievement config into lists by type and starts
 * rendering the book. Each page is laid out on the UI's left or right page container, drawn by the
 * book camera into a render texture and copied into a sprite in bookSprites. isInit turns true
 * only after the last page is captured. An unlock records the id and its date in DataManager,
 * shows the tip once, re-renders just the page holding that id, saves, and reports the unlock to
 * Steam on that platform. Rendering needs RefreshAllPages to have loaded renderTexture first,
 * since every capture reads from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Steamworks;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class AchievementManager : ManagerBase
{
    private RenderTexture renderTexture;
    public Sprite[] bookSprites;
    public Book book;
    public bool isInit;
    // Nine pages of eight hold achievements 1 to 70.
    private int totalPageCount = 9;
    private int page = 1;
    /// <summary>
    /// Keyed by config Type; each list keeps its configs in the order the config dictionary
    /// enumerates them.
    /// </summary>
    public Dictionary<int, List<AchievementInfo>> achievementTypeToInfoDic = new Dictionary<int, List<AchievementInfo>>();

    public void Init()
    {
        // isInit is set only by CreateSprites once every page is captured, not by Init itself.
        if (isInit)
        {
            return;
        }

        RefreshAllPages();
        
        foreach (var item in AchievementCfgMgr.Instance.Dict.Values)
        {
            AchievementInfo achievementInfo = new AchievementInfo
            {
                Param = item.TypeParam,
                AchievementId = item.ID,
                TriggerTime = item.TriggerTime,
                reward = item.Reward,
            };
            // The first config of a type creates its list; later configs of that type are
            // appended.
            if (achievementTypeToInfoDic.ContainsKey(item.Type))
            {
                achievementTypeToInfoDic[item.Type].Add(achievementInfo);
            }
            else
            {
                achievementTypeToInfoDic.Add(item.Type, new List<AchievementInfo>()
                {
                    achievementInfo
                });
            }
        }
    }

    public void RefreshAllPages()
    {
        // One sprite per page, matching totalPageCount; each page holds eight achievements.
        bookSprites = new Sprite[totalPageCount];

        // The camera writes into this texture and UpdatePageSprite reads back from it, so it must
        // be assigned before any page is rendered.
        renderTexture =
           MonoSingleton<GlobalManager>.Instance.resourceManager.LoadResource<RenderTexture>(
               "RenderTexture/BookTexture.renderTexture");
        SUIFW.UIManager.Instance.bookCamera.targetTexture = renderTexture;
        SUIFW.UIManager.Instance._BookCanvasTransform.gameObject.SetActive(true);
        // Rendering restarts from page 1 through the page field, which CreateSprites then
        // advances.
        page = 1;
        StartCoroutine(CreateSprites());
    }

    /// <summary>
    /// Renders pages 1 to totalPageCount one after another, so isInit only turns true once all
    /// pages have been drawn.
    /// </summary>
    IEnumerator CreateSprites()
    {
        yield return StartCoroutine(UpdatePageSprite(page));
        page = page + 1;
        // With nine pages, page becomes 10 after page 9 is drawn. The test then fails, so the
        // canvas is hidden and isInit is set.
        if (page < totalPageCount + 1)
        {
            yield return StartCoroutine(CreateSprites());
        }
        else
        {
            SUIFW.UIManager.Instance._BookCanvasTransform.gameObject.SetActive(false);
            isInit = true;
        }
    }

    public void UnlockAchievement(int id)
    {
        print("解锁了" + id);
        OnAchievementSuccessAsync(id);
    }

    public async Task OnAchievementSuccessAsync(int id)
    {
        // Checked before adding, so a repeat unlock keeps its first date and does not show the tip
        // again.
        bool isFirstUnlock = !DataManager.Instance.unlockAchievementList.Contains(id);
        if (isFirstUnlock)
        {
            DataManager.Instance.unlockAchievementList.Add(id);
        }

        // The count includes the id just added. Reaching 69 distinct ids unlocks 70, which
        // re-enters this method; when 70 is new the count becomes 70, so the chain stops there.
        if (DataManager.Instance.unlockAchievementList.Count == 69)
        {
            UnlockAchievement(70);
        }

        DateTime currentDateTime = DateTime.Now;
        // Only the first date is stored, written as the year, a two-digit month and a two-digit
        // day joined by dots.
        if (!DataManager.Instance.getAchievementTime.ContainsKey(id))
        {
            DataManager.Instance.getAchievementTime.Add(id, string.Format("{0}.{1:D2}.{2:D2}", currentDateTime.Year, currentDateTime.Month, currentDateTime.Day));
        }
        // The tip shows once, on the first unlock, after the date it displays is kept.
        if (isFirstUnlock)
        {
            SUIFW.UIManager.Instance.ShowUIForms("AchievementTipPanel", id);
        }
        // Eight ids per page: id 8 gives 7/8+1 = 1, id 9 gives 8/8+1 = 2, and id 70 gives 69/8+1 =
        // 9.
        int pageIndex = (id - 1)/8 + 1;
        StartCoroutine(RefreshPage(pageIndex));
        DataManager.Instance.SaveUnlockAchievementList();
        if (GlobalConfig.Instance.platform == Platform.Steam)
        {
            ReachSteamAchievement(id);
        }
        else if (GlobalConfig.Instance.platform == Platform.Epic)
        {
        }
    }

    public void ReachSteamAchievement(int id)
    {
        // Steam is initialised on every call; if that fails, the unlock stays local only.
        bool initSuccess = SteamAPI.Init();
        if (!initSuccess)
        {
            return;
        }
        // D2 pads to two digits, so id 7 gives Tex_Achievement_07 and id 70 gives
        // Tex_Achievement_70.
        string apiName = $"Tex_Achievement_{id.ToString("D2")}";
        CompleteSteamAchievement(apiName);
    }

    void CompleteSteamAchievement(string achievementName)
    {
        if (GlobalConfig.Instance.platform == Platform.Steam)
        {
            // Only an achievement that Steam reports as still locked is set, and StoreStats
            // commits it.
            SteamUserStats.GetAchievement(achievementName, out var unlocked);
            if (!unlocked)
            {
                SteamUserStats.SetAchievement(achievementName);
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Replays every locally unlocked id to Steam; this method does not initialise Steam itself.
    /// </summary>
    public void CheckSteamAchievement()
    {
        foreach (var id in DataManager.Instance.unlockAchievementList)
        {
            string apiName = $"Tex_Achievement_{id.ToString("D2")}";
            CompleteSteamAchievement(apiName);
        }

    }

    public void ClearAllSteamAchievements()
    {
        if (!SteamManager.Initialized)
        {
            Debug.LogError("SteamManager instance is not available.");
            return;
        }

        // Clears every achievement Steam lists by index, then commits once with StoreStats; the
        // local unlock list is left unchanged.
        uint numAchievements = SteamUserStats.GetNumAchievements();

        for (uint i = 0; i < numAchievements; i++)
        {
            string achievementName = SteamUserStats.GetAchievementName(i);
            SteamUserStats.ClearAchievement(achievementName);
        }
        // 存储状态更改
        SteamUserStats.StoreStats();
        Debug.Log("清除所有Steam成就");
    }

    public async void UnlockEpicAchievement(int id)
    {
        string apiName = $"Achievement{id.ToString("D2")}";
        try
        {
            print("解锁epic成就");
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    private IEnumerator RefreshPage(int page)
    {
        // The canvas was hidden after the first rendering; the camera draws it only while shown.
        SUIFW.UIManager.Instance._BookCanvasTransform.gameObject.SetActive(true);
        yield return StartCoroutine(UpdatePageSprite(page));
        SUIFW.UIManager.Instance._BookCanvasTransform.gameObject.SetActive(false);
    }

    IEnumerator UpdatePageSprite(int page)
    {
        // Page 1 starts at id 1, page 2 at id 9 and page 9 at id 65. Each AchievementItem found
        // takes the next id, so a container's item count sets how many ids its page shows.
        int startIndex = (page - 1) * 8 + 1;
        //奇数页
        if (page % 2 == 1)
        {
            //隐藏左
            SUIFW.UIManager.Instance.leftPageContainer.parent.gameObject.SetActive(false);
            //显示右
            SUIFW.UIManager.Instance.rightPageContainer.parent.gameObject.SetActive(true);
            // Odd pages fill the right container and even pages the left, with the other side
            // hidden while the page is captured.
            var rightPageItems = SUIFW.UIManager.Instance.rightPageContainer.GetComponentsInChildren<AchievementItem>();
            foreach (var item in rightPageItems)
            {

                item.Init(DataManager.Instance.unlockAchievementList.Contains(startIndex), startIndex, GetAchievementTime(startIndex));
                startIndex++;
            }
        }
        else
        {
            //显示左
            SUIFW.UIManager.Instance.leftPageContainer.parent.gameObject.SetActive(true);

            //隐藏右
            SUIFW.UIManager.Instance.rightPageContainer.parent.gameObject.SetActive(false);
            var leftPageItems = SUIFW.UIManager.Instance.leftPageContainer.GetComponentsInChildren<AchievementItem>();
            foreach (var item in leftPageItems)
            {
                item.Init(DataManager.Instance.unlockAchievementList.Contains(startIndex), startIndex, GetAchievementTime(startIndex));
                startIndex++;
            }
        }

        // Waiting for the end of the frame lets the book camera render the newly set items into
        // renderTexture before ReadPixels copies it.
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGBA32, false);
        // ReadPixels copies from the active render texture, so renderTexture is made active for
        // the read and cleared right after.
        RenderTexture.active = renderTexture;
        texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture.Apply();

        RenderTexture.active = null;
        // In linear colour space each pixel is converted with Color.gamma and written back before
        // the sprite is created.
        if (QualitySettings.activeColorSpace == ColorSpace.Linear)
        {
            var col = texture.GetPixels();
            for (int i = 0; i < col.Length; i++)
            {
                col[i] = col[i].gamma;
            }

            texture.SetPixels(col);
            texture.Apply();
        }
        // The page's sprite replaces the one drawn before, whose texture is released.
        if (bookSprites[page - 1] != null)
        {
            Destroy(bookSprites[page - 1].texture);
            Destroy(bookSprites[page - 1]);
        }
        bookSprites[page - 1] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Unlocked ids return their stored date string; an id with no entry returns a fixed string
    /// instead.
    /// </summary>
    public string GetAchievementTime(int achievementId)
    {
        if (DataManager.Instance.getAchievementTime.ContainsKey(achievementId))
        {
            return DataManager.Instance.getAchievementTime[achievementId];
        }
        else
        {
             return "2024.01.01";
        }
    }
}
