/*
 * Option button for a story choice. Init binds it to a MovieClipCfg, fills a condition list,
 * decides whether the option is unlocked, and shows a mask when it is not. A click runs the stored
 * callback only when the option is unlocked, and it calls DataManager.GetItemById for each listed
 * item ID. For clip IDs 101706 and 101707 a click never runs the callback. Holding the pointer
 * instead sends a "SpecialPlay" message with a video path, and releasing it sends "Stop". Hover
 * shows the condition panel and, when unlocked, the "highLight" child.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using TMPro;

public class ChooseBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public RectTransform backgroundRectTransform;
    public Vector2 padding;

    public Text chooseBtntxt;
    public Button btn;
    public GameObject mask;
    public GameObject tipsObj;
    public TextMeshProUGUI tipsTxt;
    public TextMeshProUGUI tipsTxt2;
    private Action callback;

    private UIStateExpansion uiState;

    private MovieClipCfg movieClipCfg;
    private bool isUnlocked;

    private bool longPressTriggered = false;
    public float longPressDuration = 1f;
    public GameObject condtionParent;
    public CondtionItem condtionItem;

    private bool isPressed = false;
    private float pressTime = 0f;
    private bool _isPlay;

    /// <summary>
    /// 初始化选项按钮
    /// </summary>
    /// <param name="cfg"></param>
    /// <param name="isLeft"></param>
    /// <param name="_callback"></param>
    /// <param name="isConditionJudge"></param>
    public void Init(MovieClipCfg cfg, bool isLeft, Action _callback, bool isConditionJudge = false)
    {
        // Init must run before Start's click handler, Update or any pointer event, since they all
        // read movieClipCfg.
        movieClipCfg = cfg;
        gameObject.SetActive(true);
        LocalizationMgr.AddTextNotfication(chooseBtntxt.gameObject, movieClipCfg.TitleLanguageId);
        callback = _callback;
        // Resized right after registering the localized text, using the text's preferred size plus
        // padding. For example, a preferred size of 200x40 with padding (20,10) gives 220x50.
        AdjustBackgroundSize();

        if (movieClipCfg.Condition.Count > 0)
        {
            // Exactly eight conditions get two summary rows instead of one row per condition. Each
            // row's tick comes from four single-condition checks that must all pass.
            if (movieClipCfg.Condition.Count == 8)
            {
                CondtionItem faceTemp = GameObject.Instantiate<CondtionItem>(condtionItem, condtionParent.transform);
                CondtionItem isgiftTemp = GameObject.Instantiate<CondtionItem>(condtionItem, condtionParent.transform);

                faceTemp.conditionDesc.text = "Gifts from all 4";
                isgiftTemp.conditionDesc.text = "Everyone's affinity reaches value";
                // Language codes 1 to 5 overwrite the English texts set just above, and any other
                // code keeps them.
                if (LocalizationMgr.curLanguage == 1)
                {
                    faceTemp.conditionDesc.text = "获得4个人的礼物";
                    isgiftTemp.conditionDesc.text = "所有人好感度达标";
                }
                if (LocalizationMgr.curLanguage == 2)
                {
                    faceTemp.conditionDesc.text = "获得4个人的礼物";
                    isgiftTemp.conditionDesc.text = "所有人好感度达标";
                }
                if (LocalizationMgr.curLanguage == 3)
                {
                    faceTemp.conditionDesc.text = "Gifts from all 4";
                    isgiftTemp.conditionDesc.text = "Everyone's affinity reaches value";
                }
                if (LocalizationMgr.curLanguage == 4)
                {
                    faceTemp.conditionDesc.text = "4人のプレゼントを獲得する";
                    isgiftTemp.conditionDesc.text = "全員の好感度が目標に達する";
                }
                if (LocalizationMgr.curLanguage == 5)
                {
                    faceTemp.conditionDesc.text = "Nhận quà từ 4 người";
                    isgiftTemp.conditionDesc.text = "Độ thiện cảm của tất cả mọi người đạt chuẩn";
                }

                // The summary rows carry no icon.
                faceTemp.conditioIcon.gameObject.SetActive(false);
                isgiftTemp.conditioIcon.gameObject.SetActive(false);

                //检测是否有4个角色的送礼物情况
                if(MonoSingleton<GlobalManager>.Instance.conditionManager.CheckSingleCondition(1) && MonoSingleton<GlobalManager>.Instance.conditionManager.CheckSingleCondition(19) && MonoSingleton<GlobalManager>.Instance.conditionManager.CheckSingleCondition(21) && MonoSingleton<GlobalManager>.Instance.conditionManager.CheckSingleCondition(23))
                {
                    faceTemp.toggle.SetActive(true);
                }
                else
                {
                    faceTemp.toggle.SetActive(false);
                }
                //检测好感度条件
                if (MonoSingleton<GlobalManager>.Instance.conditionManager.CheckSingleCondition(2) && MonoSingleton<GlobalManager>.Instance.conditionManager.CheckSingleCondition(20) && MonoSingleton<GlobalManager>.Instance.conditionManager.CheckSingleCondition(22) && MonoSingleton<GlobalManager>.Instance.conditionManager.CheckSingleCondition(24))
                {
                    isgiftTemp.toggle.SetActive(true);
                }
                else
                {
                    isgiftTemp.toggle.SetActive(false);
                }

                faceTemp.gameObject.SetActive(true);
                isgiftTemp.gameObject.SetActive(true);
            }
            else
            {
                foreach (var item in movieClipCfg.Condition)
                {
                    ConditionInfoCfg condition = ConditionInfoCfgMgr.Instance.GetDataByID(item);
                    CondtionItem conditionItem = Instantiate<CondtionItem>(this.condtionItem, condtionParent.transform);
                    conditionItem.SetupCondition(condition);
                }
            }

            // The whole list must pass CheckCondition, whichever rows were shown. An empty list
            // skips this check and unlocks the option.
            isUnlocked = MonoSingleton<GlobalManager>.Instance.conditionManager.CheckCondition(movieClipCfg.Condition);
        }
        else
        {
            isUnlocked = true;
        }
        // Clip 402406 stays locked while XMEndNum() is below 6, whatever its conditions say, and
        // only in that case gets the tip text from word 15076.
        if(cfg.ID == 402406 && MonoSingleton<GlobalManager>.Instance.videoManager.XMEndNum() < 6)
        {
            isUnlocked = false;
        }
        if (isUnlocked)
        {
            mask.gameObject.SetActive(false);
        }
        else
        {
            mask.gameObject.SetActive(true);
            if (cfg.ID == 402406 && !(MonoSingleton<GlobalManager>.Instance.videoManager.XMEndNum() >= 6))
            {
                tipsTxt.text = string.Format(LocalizationMgr.GetWordByDirect(15076));
                tipsTxt2.text = string.Format(LocalizationMgr.GetWordByDirect(15076));
            }
        }
        // Tips and highlight start hidden on every Init.
        tipsObj.SetActive(false);
        transform.Find("highLight").gameObject.SetActive(false);
    }

    private void Start()
    {
        uiState = transform.GetComponent<UIStateExpansion>();


        btn.onClick.AddListener(() =>
        {
            // Long-press clips 101706 and 101707 never run the callback on click.
            if (movieClipCfg.ID != 101706 && movieClipCfg.ID != 101707)
            {
                // A click that ends a fired long press is swallowed once, and the flag is cleared.
                if (isUnlocked && !longPressTriggered)
                {
                    callback();
                }
                longPressTriggered = false;
            }
            // Items are requested on every click, whether the option is locked or not, and for the
            // long-press clips too.
            if (movieClipCfg.ItemIds.Count > 0)
            {
                foreach (var item in movieClipCfg.ItemIds)
                {
                    DataManager.Instance.GetItemById(item);
                }
            }
        });


        uiState.OnUIStateChange += OnUIStateChange;

        // Hides the highlight before any hover event.
        ChooseBtnNormalState();
    }

    private void OnUIStateChange(UIState state, Transform owner)
    {
        switch (state)
        {
            case UIState.Normal:

                ChooseBtnNormalState();

                break;

            case UIState.Highlight:
                ChooseBtnHightlightedState();
                break;
        }
    }

    private void ChooseBtnNormalState()
    {
        #region 改变六边形按钮的颜色

        // Locked buttons leave their highlight untouched here and hide the tips instead.
        if (isUnlocked)
        {
            transform.Find("highLight").gameObject.SetActive(false);
        }
        else
        {
            tipsObj.SetActive(false);
        }
        #endregion

    }

    private void ChooseBtnHightlightedState()
    {

        #region 改变六边形按钮的颜色

        // Locked buttons never show the highlight on hover.
        if (isUnlocked)
        {
            transform.Find("highLight").gameObject.SetActive(true);
        }
     

        #endregion

    }

    #region 文字背景自适应大小
    private void AdjustBackgroundSize()
    {
        // Without a background, the size is left as it is.
        if (backgroundRectTransform != null)
        {
            Vector2 newSize = new Vector2(chooseBtntxt.preferredWidth, chooseBtntxt.preferredHeight) + padding;
            backgroundRectTransform.sizeDelta = newSize;
        }
    }
    #endregion

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
        // Records Time.time when the press starts, and Update measures the hold against it.
        pressTime = Time.time;

    }
    public void OnPointerUp(PointerEventData eventData)
    {

        // A long press that fired its video is ended with "Stop". All press flags then reset, so
        // the next press can trigger again.
        if (longPressTriggered)
        {
            MessageCenter.SendMessage("SpecialPlay", "Stop");
            longPressTriggered = false;
        }
        isPressed = false;
        _isPlay = false;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {

        // The panel shown is the parent of condtionParent, and pointer exit hides it whether or
        // not it was shown.
        if (movieClipCfg.Condition.Count > 0)
        {
            condtionParent.transform.parent.gameObject.SetActive(true);
        }

    }
    public void OnPointerExit(PointerEventData eventData)
    {

        condtionParent.transform.parent.gameObject.SetActive(false);
    }

    private void Update()
    {


        // Long-press handling applies only to the two clip IDs, and every other ID returns at
        // once.
        if (movieClipCfg.ID != 101706 && movieClipCfg.ID != 101707)
            return;
        // Fires once per press after it is held past longPressDuration. For example, a press at
        // 5.0 s with a 1 s duration fires on the first frame after 6.0 s, and _isPlay blocks
        // repeats until release.
        if (isPressed && Time.time - pressTime > longPressDuration)
        {
            if (!_isPlay)
            {
                _isPlay = true;
                longPressTriggered = true;
                MessageCenter.SendMessage("SpecialPlay", GetSpecialVideo(), movieClipCfg.ID);
            }
        }


    }

    private string GetSpecialVideo()
    {
        // Returns a fixed path for each long-press clip ID and an empty string for any other ID.
        if (movieClipCfg.ID == 101706)
        {
            return "Main\\1\\选择我全都要.mp4";
        }
        else if (movieClipCfg.ID == 101707)
        {
            return "Main\\1\\选择纯爱.mp4";
        }
        return "";
    }

    void OnDestroy()
    {
    }

}
