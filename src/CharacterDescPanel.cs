/*
 * Popup panel that shows one character's popularity, rank and the player's contribution progress,
 * with a swipeable strip of support pictures and a gift shop used to vote. Display fills it for
 * the character id passed first, rebuilding pooled pictures and switch buttons from that
 * character's rank config. The UpdatePopularityValue message then recomputes the contribution
 * level, unlocks buttons up to that level and scrolls to the highest unlocked picture. Gift items
 * are built once in Awake; picking one opens the purchase panel, where the count and coin balance
 * decide whether giving is allowed. Giving closes the panel and sends the vote followed by a
 * rank-list request.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SUIFW;
using TMPro;

public class CharacterDescPanel : BaseUIForms
{
    [Header("右下方礼物购买面板")]
    [SerializeField]
    private RectTransform giftMovePanel;
    [Header("返回按钮从左往右进入时间")]
    [SerializeField]
    private float backButtonMoveTime = 0.5f;
    [Header("返回按钮起始位置偏差")]
    [SerializeField]
    private Vector2 backButtonOffset = new Vector2(-200f, 0f);
    [Header("人物照片框")]
    [SerializeField]
    private RectTransform pictureFrame;
    [Header("人物照片框从左往右进入时间")]
    [SerializeField]
    private float pictureFrameMoveTime = 0.6f;
    [Header("人物照片框起始位置偏差")]
    [SerializeField]
    private Vector2 pictureFrameOffset = new Vector2(-500f, 0f);
    [Header("礼物券面板")]
    [SerializeField]
    private RectTransform achivementCoinPanel;
    [Header("右上角礼物券面板从右往左进入时间")]
    [SerializeField]
    private float achivementCoinPanelMoveTime = 0.5f;
    [Header("右上角礼物券面板起始位置偏差")]
    [SerializeField]
    private Vector2 achivementCoinPanelOffset = new Vector2(500f, 0f);
    [Header("人气值贡献值从右向左进入屏幕部分")]
    [SerializeField]
    private RectTransform popularityValuePanel;
    [Header("人气值贡献值从右向左进入屏幕时间")]
    [SerializeField]
    private float popularityValueMoveTime = 0.6f;
    [Header("人气值贡献值起始位置偏差")]
    [SerializeField]
    private Vector2 popularityValueOffset = new Vector2(500f, 0f);
    [Header("由小变大排名显示部分组件")]
    [SerializeField]
    private CanvasGroup rankCanvasGroup;
    [Header("排名图片动画时间")]
    [SerializeField]
    private float rankPictureMoveTime = 1f;
    [Header("由小变大最小缩放")]
    [SerializeField]
    private float rankPictrueMinScale = 0.1f;
    [Header("礼物购买面板从右向左进入时间")]
    [SerializeField]
    private float giftMoveTime = 0.7f;
    [Header("礼物购买面板起始位置偏差")]
    [SerializeField]
    private Vector2 giftMoveOffset = new Vector2(1400f, 0f);

    public Button backBtn;
    public Button giveBtn;
    public GameObject giftPanel;
    public GameObject giftPrefab;
    public Transform giftContainer;
    public CanvasGroup giveBtnCanvasGroup;
    public GameObject picturePrefab;
    public Transform pictureContainer;
    public GameObject switchBtnPrefab;
    public Transform switchBtnContainer;

    public TMP_Text characterName;
    public TMP_Text popularityRank;
    public TMP_Text popularityValue;
    public TMP_Text levelText;
    public TMP_Text myPopularityValue;
    public Image contributionProgressSlide;
    public TMP_Text contributionProgressText;
    public Sprite circleIcon;
    public Sprite lockIcon;

    public Image giftIcon;
    public TMP_Text giftName;
    public TMP_Text giftPriceText;
    public TMP_Text giftDesc;
    public Button giftNumAdd;
    public Button giftNumSub;
    public TMP_Text giftNumText;

    public TMP_Text achievementCoinCount;
    /// <summary>
    /// Count of the chosen gift to give; SetGiftNum keeps it at 1 or more and OnClickGiftButton
    /// resets it to 1.
    /// </summary>
    private int giftNum = 1;
    /// <summary>
    /// Character from the last Display call, -1 before any; popularity messages for any other id
    /// are ignored.
    /// </summary>
    private int curCharacterId = -1;
    /// <summary>
    /// Gift picked in the shop, -1 until a gift button is clicked; SetGiveButtonAble and
    /// OnClickGiveButton look up its config.
    /// </summary>
    private int curGiftId = -1;
    /// <summary>
    /// Pictures from earlier Display calls are recycled here and popped again before any new one is
    /// instantiated.
    /// </summary>
    private ILSimplePoolMgr<Image> picturePool = new ILSimplePoolMgr<Image>();
    /// <summary>
    /// One button per support picture, with list index equal to picture index; the list only grows,
    /// and each button's lock state is read back from its sprite.
    /// </summary>
    private List<Button> switchBtns = new List<Button>();
    private Color pictureSelectedColor;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;

        backBtn.onClick.AddListener(OnClickBackButton);
        giveBtn.onClick.AddListener(OnClickGiveButton);

        // Purchase panel stays hidden until a gift is clicked.
        giftPanel.SetActive(false);
        giftNumAdd.onClick.AddListener(() => SetGiftNum(true));
        giftNumSub.onClick.AddListener(() => SetGiftNum(false));

        // Prefabs are hidden so only the active clones show in their containers.
        giftPrefab.SetActive(false);
        switchBtnPrefab.SetActive(false);

        // One GiftItem per gift config key, each wired to open the purchase panel for its own id;
        // this happens once per panel instance, not on each Display.
        foreach (var giftId in GiftCfgMgr.Instance.Dict.Keys)
        {
            var item = UnityEngine.Object.Instantiate(giftPrefab, giftContainer).GetComponent<GiftItem>();
            item.Init(giftId);
            item.GetComponent<Button>().onClick.AddListener(() => OnClickGiftButton(giftId));
            item.gameObject.SetActive(true);
        }
        // Tint for the selected switch button; every other button is reset to white.
        ColorUtility.TryParseHtmlString("#524A4A", out pictureSelectedColor);
    }

    public void OnEnable()
    {
        // Paired with OnDisable, so a hidden panel receives no coin or popularity updates.
        MessageCenter.AddMsgListener("UpdateAchievementCoinText", OnUpdateAchievementCoinText);
        MessageCenter.AddMsgListener("UpdatePopularityValue", OnUpdatePopularityValue);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("UpdateAchievementCoinText", OnUpdateAchievementCoinText);
        MessageCenter.RemoveMsgListener("UpdatePopularityValue", OnUpdatePopularityValue);
    }

    /// <summary>
    /// kv[0] must be the int character id; a reply for any other character leaves the panel
    /// unchanged.
    /// </summary>
    private void OnUpdatePopularityValue(object[] kv)
    {
        int characterId = (int)kv[0];
        if (characterId != curCharacterId)
            return;

        RankCfg cfg = RankCfgMgr.Instance.GetDataByID(characterId);
        // Writes the bare number, replacing the labelled text Display put in this field.
        popularityValue.text = DataManager.Instance.characterDict[characterId].AllPopularityValue.ToString();
        myPopularityValue.text = DataManager.Instance.characterDict[characterId].MyPopularityValue.ToString();
        int level = 0;
        int needContributionIndex = 0;
        int sumContribution = 0;
        // Counts how many thresholds the player's contribution fully covers, treating
        // NeedContribution as per-level amounts, each met by what the levels below left over. The
        // level + 1 check stops one short of the last entry so NeedContribution[level] below stays
        // in range. Example: NeedContribution {100, 200, 300}, MyPopularityValue 350 gives level 2,
        // sumContribution 300, then cur 50 of need 300.
        for (int i = 0; i < cfg.NeedContribution.Count; i++)
        {
            if (cfg.NeedContribution.Count <= 0
                || DataManager.Instance.characterDict[characterId].MyPopularityValue - sumContribution < cfg.NeedContribution[i]
                || level + 1 >= cfg.NeedContribution.Count)
            {
                break;
            }
            level += 1;
            sumContribution += cfg.NeedContribution[i];
        }
        // cur/need is progress inside the current level; with no thresholds at all the bar is
        // simply full.
        int cur = 0;
        int need = 0;
        float width = 0;
        if (cfg.NeedContribution.Count != 0)
        {
            cur = (DataManager.Instance.characterDict[characterId].MyPopularityValue - sumContribution);
            need = cfg.NeedContribution[level];
            // Exceeds 1 only when the loop stopped at the last entry, and fillAmount clamps it to
            // 1. Example: thresholds {100, 200}, value 400: the loop adds 100, stops at i = 1
            // because level + 1 >= 2, so cur 300, need 200, width 1.5 and the Max branch follows.
            width = (float)cur/ need;
        }
        else
            width = 1;
        contributionProgressSlide.fillAmount = width;
        // supportLevel is the highest picture index unlocked: one past level once the final
        // threshold is met, otherwise level itself.
        int supportLevel = 0;
        if (cfg.NeedContribution.Count != 0 && width >= 1)
        {
            supportLevel = level + 1;
            contributionProgressText.text = string.Format("<color=#ff9167>{0}</color>", "Max");
            levelText.gameObject.SetActive(false);
        }
        else if (cfg.NeedContribution.Count == 0)
        {
            supportLevel = level;
            contributionProgressText.text = string.Format("<color=#ff9167>{0}</color>", "Max");
            levelText.gameObject.SetActive(false);
        }
        else
        {
            supportLevel = level;
            contributionProgressText.text = string.Format("<color=#ff9167>{0}</color>/{1}", cur, need);
            levelText.gameObject.SetActive(true);
            levelText.text = string.Format("(Lv.{0})", level);
        }

        // Rank is the 1-based position of this character in the value order of the returned
        // collection; if the id is absent, the text keeps its previous value.
        var rankDic = DataManager.Instance.GetRankByPopularity();
        int index = 1;
        foreach (var kvs in rankDic.Values)
        {
            if (kvs.Id == characterId)
            {
                popularityRank.text = index.ToString();
                break;
            }
            index++;
        }

        // Unlocks buttons 0 to supportLevel by sprite alone, since OnClickSwitchBtn treats
        // lockIcon as the locked marker.
        for (int i = 0; i < switchBtns.Count; i++)
        {
            if (i <= supportLevel)
                switchBtns[i].GetComponent<Image>().sprite = circleIcon;
            else
                switchBtns[i].GetComponent<Image>().sprite = lockIcon;
        }
        // isAnimator false gives a zero-length tween, so the strip jumps straight to the highest
        // unlocked picture.
        OnClickSwitchBtn(supportLevel, false);
    }

    private void OnUpdateAchievementCoinText(object[] kv)
    {
        achievementCoinCount.text = DataManager.Instance.AchievementCoinCount.ToString();
    }

    /// <summary>
    /// list[0] must be an int character id; a missing or non-int entry throws before anything is
    /// shown.
    /// </summary>
    public override void Display(params object[] list)
    {
        base.Display(list);
        int characterId = (int)list[0];
        curCharacterId = characterId;

        // Rank and value come from cached info here; a later UpdatePopularityValue reply
        // overwrites them.
        RankInfo info = DataManager.Instance.GetCharacterInfo(characterId);
        RankCfg cfg = RankCfgMgr.Instance.GetDataByID(characterId);
        LocalizationMgr.AddTextNotfication(characterName.gameObject, cfg.NameLanguageId);
        popularityRank.text = info.Rank.ToString();
        popularityValue.text = string.Format("人气值:{0}", info.AllPopularityValue);
        achievementCoinCount.text = DataManager.Instance.AchievementCoinCount.ToString();

        // Hides and returns every active picture to the pool so this character's pictures are laid
        // out fresh.
        while (picturePool.GetActiveInfos().Count > 0)
        {
            picturePool.GetActiveInfos()[0].gameObject.SetActive(false);
            picturePool.RecycleObj(picturePool.GetActiveInfos()[0]);
        }
        
        // Every existing button is reset to locked; indices up to NeedContribution.Count stay
        // visible, matching the levels 0 to Count that a popularity reply can unlock. Example:
        // three thresholds keep buttons 0 to 3 shown.
        for (int i = 0; i < switchBtns.Count; i++)
        {
            switchBtns[i].GetComponent<Image>().sprite = lockIcon;
            if (i > cfg.NeedContribution.Count)
            {
                switchBtns[i].gameObject.SetActive(false); 
            }
            else
            {
                switchBtns[i].gameObject.SetActive(true);
            }
        }
        // One picture per SupportPictureList entry; a new switch button is made only when this
        // list is longer than any earlier one.
        for (int i = 0; i < cfg.SupportPictureList.Count; i++)
        {
            // A null result means the pool is empty; the new image is registered as active so the
            // next Display recycles it too.
            Image img = picturePool.Pop();
            if (img == null)
            {
                img = UnityEngine.Object.Instantiate(picturePrefab, pictureContainer).GetComponent<Image>();
                picturePool.AddActiveObj(img);
            }

            img.gameObject.SetActive(true);
            // Keeps sibling order equal to list order, which the container offset in
            // OnClickSwitchBtn relies on.
            img.transform.SetAsLastSibling();
            img.sprite = GlobalManager.Instance.resourceManager.LoadSprite($"SupportPanel/{cfg.SupportPictureList[i]}");

            if (i >= switchBtns.Count)
            {
                GameObject switchBtn = UnityEngine.Object.Instantiate(switchBtnPrefab, switchBtnContainer);
                if (switchBtn != null)
                {
                    Button btn = switchBtn.GetComponent<Button>();
                    if (btn != null)
                    {
                        btn.gameObject.SetActive(true);
                        btn.name = i.ToString();
                        switchBtns.Add(btn);
                        // Copies i because a for-loop variable is shared by every lambda; without
                        // the copy each listener would get the final value.
                        int idx = i;
                        btn.onClick.AddListener(() => OnClickSwitchBtn(idx));
                    }
                }
            }
            else
            {
                // A reused button stays locked until the contribution reply unlocks its level.
                switchBtns[i].GetComponent<Image>().sprite = lockIcon;
            }
        }
    }

    /// <summary>
    /// 选择特定粉丝支持度图片
    /// </summary>
    private void OnClickSwitchBtn(int idx, bool isAnimator = true)
    {
        // Out-of-range indexes are ignored; a locked button shows a tip and leaves the current
        // picture in place.
        if (idx < switchBtns.Count)
        {
            if (switchBtns[idx].GetComponent<Image>().sprite == lockIcon)
            {
                UIManager.Instance.ShowTipText(14001);
                return;
            }
            for (int i = 0; i < switchBtns.Count; i++)
            {
                if (idx == i)
                {
                    switchBtns[i].GetComponent<Image>().color = pictureSelectedColor;
                }
                else
                {
                    switchBtns[i].GetComponent<Image>().color = Color.white;
                }
            }
            // Centres picture idx by shifting the container half a width plus idx widths left.
            // Example: width 800, idx 2 gives x = -2000. Unscaled, as the phone that opens the
            // ranking pauses the game.
            pictureContainer.DOLocalMoveX((-0.5f - idx) * picturePrefab.GetComponent<RectTransform>().sizeDelta.x, isAnimator ? 1 : 0).SetUpdate(true);
        }
    }

    private void OnClickBackButton()
    {
        UIManager.Instance.CloseOrReturnUIForms("CharacterDescPanel");
    }

    /// <summary>
    /// Opens the purchase panel for giftId, resetting the count to 1 and refreshing the details and
    /// the give button state.
    /// </summary>
    private void OnClickGiftButton(int giftId)
    {
        giftPanel.SetActive(true);
        curGiftId = giftId;
        giftNum = 1;
        giftNumText.text = giftNum.ToString();

        var cfg = GiftCfgMgr.Instance.GetDataByID(giftId);
        giftIcon.sprite= GlobalManager.Instance.resourceManager.LoadSprite(cfg.Icon);
        LocalizationMgr.AddTextNotfication(giftName.gameObject, cfg.NameLanguageId);
        giftPriceText.text = cfg.Price.ToString();
        LocalizationMgr.AddTextNotfication(giftDesc.gameObject, cfg.InformationLanguageId);
        SetGiveButtonAble();
    }

    /// <summary>
    /// Only a lower bound of 1 is kept; affordability is left to SetGiveButtonAble.
    /// </summary>
    private void SetGiftNum(bool isAdd)
    {
        if (isAdd)
            giftNum++;
        else
            giftNum--;
        if (giftNum < 1)
            giftNum = 1;
        giftNumText.text = giftNum.ToString();
        SetGiveButtonAble();
    }

    /// <summary>
    /// Closes the panel first, then sends the vote for the current character, gift and count, then
    /// asks for a fresh rank list.
    /// </summary>
    private void OnClickGiveButton()
    {
        GiftCfg giftCfg = GiftCfgMgr.Instance.GetDataByID(curGiftId);
        UIManager.Instance.CloseOrReturnUIForms("CharacterDescPanel");
        giftPanel.SetActive(false);
        GlobalManager.Instance.httpManager.SendPostRankVoteRequest(curCharacterId, curGiftId, giftNum); //投票
        GlobalManager.Instance.httpManager.SendGetRankListRequest(); 
    }

    /// <summary>
    /// Give works only when coins cover count times price. Example: price 50 and count 3 need 150
    /// coins; with 120 the button fades to 0.3 alpha and its component is disabled.
    /// </summary>
    private void SetGiveButtonAble()
    {
        GiftCfg giftCfg = GiftCfgMgr.Instance.GetDataByID(curGiftId);
        bool isAble = DataManager.Instance.AchievementCoinCount >= giftNum * giftCfg.Price;
        if (isAble)
        {
            giveBtnCanvasGroup.alpha = 1;
        }
        else
        {
            giveBtnCanvasGroup.alpha = 0.3f;
        }
        giveBtn.enabled = isAble;
    }
}
