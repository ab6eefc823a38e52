/*
 * Runs the item-selection step of a clip. Init activates one ItemPoint per item ID in the clip
 * config and wires each one so that a click hides every point. After playback, OnMediaPlayerEvent
 * shows the points again and counts those whose isPlay flag is set. When all of them are set, the
 * next button appears. That button picks the highest-weight unlocked branch of the current video
 * node and passes it, with a fixed item-clip config ID, to the video manager.
 */
using RenderHeads.Media.AVProVideo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemInforPanel : MonoBehaviour
{
    /// <summary>
    /// 黑场动画
    /// </summary>
    public DisplayUGUI displayUGUI;
    public List<ItemPoint> items = new List<ItemPoint>();
   private System.Action callback;
    private int num;
    public bool isFinish;
    public Button nextBtn; 
    public GameObject itemPoint;
    private int curMovieClipId;


    private void Awake()
    {
        nextBtn.onClick.AddListener(()=> {

            // The target is computed at click time, so it reflects any unlocks made during this
            // step.
            curMovieClipId = GetSelectItemID();
            int SelectItemClipCfgid = 100403;
            MonoSingleton<GlobalManager>.Instance.videoManager.SelectItemLinkNext(curMovieClipId, SelectItemClipCfgid);
        });
    }

    public void Init(MovieClipCfg cfg)
    {
        gameObject.SetActive(true);
        displayUGUI.gameObject.SetActive(false);
        isFinish = false;

        bool needJump = MonoSingleton<GlobalManager>.Instance.videoManager.CheckSelectItemNeedJump();
        // The next button starts out visible only when the video manager reports that this step
        // may be skipped.
        nextBtn.gameObject.SetActive(needJump);
        // num records how many points are in use; items must hold at least this many entries, or
        // the indexing below throws.
        num = cfg.ItemIds.Count;
        for (int i = 0; i < cfg.ItemIds.Count; i++)
        {
            // The callback ignores the clicked ID and hides every point in the list, including
            // ones not used by this clip.
            items[i].Init(cfg.ItemIds[i], (int id) =>
            {
                for (int j = 0; j < items.Count; j++)
                {
                    items[j].gameObject.SetActive(false);
                }
            });
        }
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }
    public void OnMediaPlayerEvent()
    {
        displayUGUI.gameObject.SetActive(false);
        // This local count shadows the field; this.num is only the loop limit.
        int num = 0;
        for (int i = 0; i < this.num; i++)
        {
            if (items[i].isPlay)
            {
                num += 1;
            }
            items[i].gameObject.SetActive(true);
        }
        // Only the points Init set up for this clip count, so the next button appears once each
        // of them is marked as played.
        if (num >= this.num)
        {

            isFinish = true;
            nextBtn.gameObject.SetActive(true);

        }
    }

    private int GetSelectItemID()
    {
        VideoManager _videoManager = MonoSingleton<GlobalManager>.Instance.videoManager;
        CharacterData cData = _videoManager.GetCurCharacterData();
        // When the current video has no node, a fixed fallback ID is returned.
        if (!cData.nodeDic.ContainsKey(_videoManager.curVideoId))
        {
            return 100303;
        }
        PipelineNode curNode = cData.nodeDic[_videoManager.curVideoId];
        int weight = 0;
        UnlockedInfo find = null;
        foreach (var item in curNode.Branches)
        {
            // The comparison is strict and starts from 0, so branches with weight 0 or less are
            // never picked, and among equal weights the first one met wins. For example, weights
            // 2, 5, 5 give the first 5.
            if (cData.UnlockedInfoDic.ContainsKey(item.Value.ID) && cData.UnlockedInfoDic[item.Value.ID].weight > weight)
            {
                weight = cData.UnlockedInfoDic[item.Value.ID].weight;
                find = cData.UnlockedInfoDic[item.Value.ID];
            }
        }
        if (find == null)
        {
            return 100303;
        }
        return find.id;
    }


}
