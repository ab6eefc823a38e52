/*
 * Lists a character's moments in two staggered columns and slides the panel in and out. Init hides
 * every existing child in both columns and collects the moments that pass their conditions. It
 * then deals them alternately into content1 and content2, reusing children by index and
 * instantiating more only when a column runs short. The outer content's height follows the taller
 * column; it is recomputed after each rebuild and whenever a RefreshMomentItemHeight message
 * arrives while enabled.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PhoneMomentPanel : MonoBehaviour
{
    public Transform content;
    public Transform content1;
    public Transform content2;
    public GameObject monentItem;
    
    public TMPro.TextMeshProUGUI openMomentBtnTxt;
    
    /// <summary>
    /// Rebuilt from scratch on every Init, in the config dictionary's enumeration order.
    /// </summary>
    private List<PhoneCharacterMomentCfg> data = new List<PhoneCharacterMomentCfg>();
    
    public bool isShow;

    public void Show()
    {
        isShow = true;
        LocalizationMgr.AddTextNotfication(openMomentBtnTxt.gameObject, 10163);
        ShowTween(true);


    }

    /// <summary>
    /// With playAni false the position snaps, but the fade still tweens over half a second.
    /// </summary>
    public void Hide(bool playAni = true)
    {
        
        isShow = false;
        LocalizationMgr.AddTextNotfication(openMomentBtnTxt.gameObject, 10162);
        ShowTween(false, playAni);
        
    }
    public void OnEnable()
    {
        MessageCenter.AddMsgListener("RefreshMomentItemHeight", RefreshContentRT);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("RefreshMomentItemHeight", RefreshContentRT);

    }
    
    public void Init(int characterId)
    {
        InitScrollView(characterId);

    }

    private void InitScrollView(int characterId)
    {
        data.Clear();

        // Hiding everything first keeps surplus items from a character with more moments from
        // showing under a character with fewer.
        for (int i = 0; i < content1.childCount; i++)
        {
            content1.GetChild(i).gameObject.SetActive(false);
        }
        
        for (int i = 0; i < content2.childCount; i++)
        {
            content2.GetChild(i).gameObject.SetActive(false);
        }

        foreach (var VARIABLE in PhoneCharacterMomentCfgMgr.Instance.Dict.Values)
        {
            if (VARIABLE.CharacterId == characterId && IsShowMoment(VARIABLE))
            {
                data.Add(VARIABLE);
            }
        }

        for (int i = 0; i < data.Count; i++)
        {
            // Even indices go to content1 and odd to content2. Example: five moments place items
            // 0, 2 and 4 at content1 children 0, 1 and 2, and items 1 and 3 at content2 children 0
            // and 1.
            var itemContainer = i % 2 == 0 ? content1 : content2;
            int childIndex = i / 2;
            GameObject item;


            if (childIndex < itemContainer.childCount)
            {
                item = itemContainer.GetChild(childIndex).gameObject;
            }
            else
            {
                
                item = Instantiate(monentItem, itemContainer);

            }

            item.gameObject.SetActive(true);
            item.GetComponent<MonentItem>().Init(data[i]);
        }
        // Called with null; the handler ignores its argument.
        RefreshContentRT(null);
        
    }
    
    private void RefreshContentRT(object[] kv)
    {
        
        var layoutRoot = content.GetComponent<RectTransform>();
        var node1RT = content1.GetComponent<RectTransform>();
        var node2RT = content2.GetComponent<RectTransform>();
        // When both columns are equal in height, content2's height is used.
        if (node1RT.rect.height > node2RT.rect.height)
        {
            layoutRoot.sizeDelta = new Vector2(layoutRoot.sizeDelta.x, node1RT.sizeDelta.y);
        }
        else
        {
            layoutRoot.sizeDelta = new Vector2(layoutRoot.sizeDelta.x, node2RT.sizeDelta.y);
        }
    }

    /// <summary>
    /// An empty condition list always shows the moment; otherwise one satisfied condition is
    /// enough. Integer division picks the character: condition 600103 / 100000 gives 6, and the
    /// moment shows if character 6's UnlockedInfoDic has key 600103. That character must exist in
    /// characterDataDic.
    /// </summary>
    private bool IsShowMoment(PhoneCharacterMomentCfg cfg)
    {
        if (cfg.Condition.Count == 0)
        {
            return true;
        }

        for (int i = 0; i < cfg.Condition.Count; i++)
        {
            if (GlobalManager.Instance.videoManager.characterDataDic[cfg.Condition[i] / 100000].UnlockedInfoDic.ContainsKey(cfg.Condition[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// SetUpdate(true) runs the DOTween tweens on unscaled time, so they still play while timeScale
    /// is zero.
    /// </summary>
    private void ShowTween(bool isShow, bool playAni = true)
    {
        Vector2 endVal;
        if (isShow)
        {
            GetComponent<CanvasGroup>().DOFade(1, 0.5f).SetEase(Ease.OutQuad).SetUpdate(true);
            endVal = new Vector2(0, 0);
        }
        else
        {
            endVal = new Vector2(0, -884);
            GetComponent<CanvasGroup>().DOFade(0, 0.5f).SetEase(Ease.OutQuad).SetUpdate(true);
        }
        
        if (playAni)
        {
            transform.DOLocalMove(endVal, 0.5f).SetEase(Ease.OutQuad).SetUpdate(true);
        }

        else
        {
            transform.localPosition = endVal;
        }
    }
}
