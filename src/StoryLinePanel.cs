/*
 * Builds a horizontal strip of character cards, one per config in ascending ID order, and plays a
 * slide-in animation each time the panel opens. Cards are cloned from a hidden template when
 * needed and kept in CardList, so a later opening repositions the existing ones. The content width
 * allows 721 per card, 179 per gap and 200 extra, so three cards give 2721. OpenAnim then shifts
 * the cards off to the right and tweens them and the close button back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SUIFW;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StoryLinePanel : BaseUIForms
{ 
    public Button close;
    public GameObject CardObj;
    public Transform contentTransform;
    [Header("回退按钮从左侧移入时间")]
    [SerializeField] private float backBtnMoveInTime = 1f;
    [Header("回退按钮起始位置偏差")]
    [SerializeField] private Vector2 backBtnOffset = new Vector2(-200f, 0f); 
    [Header("每张人物卡片移入时间")]
    [SerializeField] private float moveTime = 0.5f;
    [Header("每张任务卡片移入间隔")]
    [SerializeField] private float moveInterval = 0.01f;

    private List<CharacterCard> CardList = new List<CharacterCard>();
    private Sequence seq;
    
    private void Awake() {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Translucence;
        close.onClick.AddListener(delegate 
        {
            UIManager.Instance.CloseOrReturnUIForms(UIConst.StoryLinePanel);
        });
        CardObj.SetActive(false);

    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        print("当前timescale"+Time.timeScale);
        //获取卡片
        List<CharacterCardCfg> cfgList = new List<CharacterCardCfg>();
        foreach (CharacterCardCfg cfg  in CharacterCardCfgMgr.Instance.Dict.Values)
        {
            cfgList.Add(cfg);
        }
        VideoManager videoManager = GlobalManager.Instance.videoManager;
        
        // Cards follow ascending ID order: IDs 3, 1, 2 give cards for 1, 2, 3 at x = 600, 1500,
        // 2400.
        cfgList.Sort((CharacterCardCfg a, CharacterCardCfg b) => { return a.ID.CompareTo(b.ID);});

        var index=0;
        foreach (var cfg in cfgList)
        {
            CharacterCard card;
            // A new card is cloned from the template only when there are more configs than cached
            // cards.
            if (index >= CardList.Count) {
                card = Instantiate(CardObj, contentTransform).GetComponent<CharacterCard>();
                // Cards sit 900 units apart starting at x = 600, so the card at index 2 is at x =
                // 2400.
                card.transform.localPosition = new Vector3(index * 900 +600, -457f, 0);
                CardList.Add(card);
            }
            else {
                card = CardList[index];
                card.transform.localPosition = new Vector3(index * 900 +600, -457f, 0);
            }
            card.gameObject.SetActive(true);
            bool unlocked = videoManager.characterDataDic[cfg.ID].IsUnlocked;
            card.DisplayCharacterCard(cfg.ID, unlocked);
            card.GetComponent<UIStateExpansion>().enabled = unlocked;
            index++;
        }

        // 调整
        contentTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(CardList.Count * 721 + 179 * (CardList.Count - 1) + 200, 920);
        // Runs as a coroutine because the slide waits 0.2 s of real time before tweening.
        StartCoroutine(OpenAnim());
    }

    IEnumerator OpenAnim() {
        print("播放动画了");
        // A slide still running from the last opening is finished first, so the close button and
        // the cards start from their layout spots.
        if (seq != null) seq.Kill(true);
        //获取所有要移动的卡片本身位置
        Dictionary<CharacterCard, Vector2> originalPositions = new Dictionary<CharacterCard, Vector2>();
        foreach (var card in CardList) {
            // Layout positions are recorded before the cards are shifted, because they are the
            // targets of the tweens.
            originalPositions[card] = card.GetComponent<RectTransform>().anchoredPosition;
        }
        // 立即将所有卡片设置到右侧偏移位置
        foreach (var card in CardList) {
            RectTransform rectTransform = card.GetComponent<RectTransform>();
            // Each card moves 2560 units right of its layout spot and keeps its height.
            rectTransform.anchoredPosition = new Vector2(
                originalPositions[card].x + 2560f,
                rectTransform.anchoredPosition.y
            );
        }
        // Short pause before the slide, on unscaled time like the slide, so it also ends while the
        // game is paused.
        yield return new WaitForSecondsRealtime(0.2f);

        // 创建Sequence
        seq = DOTween.Sequence();
        seq.SetUpdate(true);
        
        //卡片移动
        float startTime = 0;//开始时间

        // 设置回退按钮移入时间
        close.GetComponent<RectTransform>().anchoredPosition += backBtnOffset;
        // The close button is moved out by backBtnOffset and then tweened back by the same amount.
        seq.Join(close.GetComponent<RectTransform>().DOAnchorPos(close.GetComponent<RectTransform>().anchoredPosition-backBtnOffset, backBtnMoveInTime));
        foreach (var card in CardList)
        { 
            Vector2 orgiPosition = originalPositions[card];
            // Joined tweens start together, so the stagger comes only from the growing delay: with
            // moveInterval 0.01, the third card starts 0.02 s after the first.
            seq.Join(card.GetComponent<RectTransform>().DOAnchorPos(orgiPosition, moveTime).SetEase(Ease.InOutQuad)
                .SetDelay(startTime));
            startTime += moveInterval;
        }
    }
}
