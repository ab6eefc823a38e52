/*
 * Fills the main story-line screen from a fixed layout. Awake caches the character cards and
 * chapter lines already in the prefab, and Display matches them to data on each opening. Display
 * shows the DLC markers only when the DLC is bought, and highlights only the line whose object
 * name equals the current character ID. It then gives each config a card in cache order. Closing
 * shows the login panel.
 */
using System;
using System.Collections.Generic;
using SUIFW;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StoryLineNewPanel : BaseUIForms
{
    public List<GameObject> dlcGameObject=new List<GameObject>();
    public Button close;
    public Transform cardRoot;
    public Transform lineRoot;
    
    List<CharacterCard>cardList=new List<CharacterCard>();
    List<StoryLineChapterLineItem> lineList=new List<StoryLineChapterLineItem>();
    
    private void Awake() {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        close.onClick.AddListener(delegate 
        {
            UIManager.Instance.ShowUIForms(UIConst.LoginPanel);
        });

        //缓存卡片
        cardList.Clear();
        // Cards are assigned by position in this list, so the child order under cardRoot decides
        // which character each card shows.
        CharacterCard[] curlist = cardRoot.GetComponentsInChildren<CharacterCard>();
        foreach (var i in curlist) {
            cardList.Add(i);
        }

        //缓存线，请勿修改预制体的顺序
        lineList.Clear();
        StoryLineChapterLineItem[] curList2 = lineRoot.GetComponentsInChildren<StoryLineChapterLineItem>();
        foreach (var i in curList2) {
            lineList.Add(i);
        }
    }

    private void OnEnable() {
        AudioManager.Instance.PlaySFX(GlobalManager.Instance.resourceManager.LoadAudioClip("AudioClip/UI/Sound_UI_Storyline_Enter.ogg"));
    }

    public override void Display(params object[] list) {
        base.Display(list);
        //仅DLC激活显示的dlc的角色标记
        foreach (var i in dlcGameObject) {
            i.SetActive(DataManager.Instance.isBuyDLC);
        }
        //对线Item
        string curPointChapterStr = GlobalManager.Instance.videoManager.curCharacterId.ToString();
        StoryLineChapterLineItem curItem = null;
        // Every line is switched off first, and then the last line whose name matches is switched
        // back on.
        foreach (var i in lineList) {
            if (i.name.Equals(curPointChapterStr)) {
                curItem = i;
            }
            i.LineCtrl(false);
        }
        if (curItem != null) {
            curItem.LineCtrl(true);
        }
        
        //获取卡片
        List<CharacterCardCfg> cfgList = new List<CharacterCardCfg>();
        foreach (CharacterCardCfg cfg in CharacterCardCfgMgr.Instance.Dict.Values) {
            cfgList.Add(cfg);
        }
        VideoManager videoManager = GlobalManager.Instance.videoManager;
        var index = 0;
        foreach (var cfg in cfgList) {
            // Configs beyond the number of cached cards get no card.
            if (index >= cardList.Count) {
                return;
            }
            CharacterCard card = cardList[index];
            // Every configured ID must have an entry in characterDataDic, or the dictionary
            // indexer throws.
            bool unlocked = videoManager.characterDataDic[cfg.ID].IsUnlocked;
            card.DisplayCharacterCard(cfg.ID, unlocked);
            card.GetComponent<UIStateExpansion>().enabled = unlocked;
            index++;
        }
    }
}
