/*
 * Loading screen that fills a bar over a fixed duration and then hands off. Display reads a
 * mini-game flag from list[0], resets progress, shows a random tip and fills the coin and
 * affection counters. OnUpdate advances the bar each frame. Once the bar passes 0.99, OnUpdate
 * runs OnCompleteEvent a single time and fades the panel out before closing it. While the panel is
 * enabled, a "ReadyToPlayVideo" message pauses the main video; for non-mini-game loads,
 * OnCompleteEvent later calls StartVideo.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SUIFW;
using DG.Tweening;

public class LoadingPanel : BaseUIForms
{
    #region 页面

    public TMP_Text tip_text;

    [Header("提示字文本")]
    public List<int> tipsListLanguageId = new List<int>();

    [Header("加载页面显示时长")]
    public float duration = 3.0f;

    public Image fillBar; // 填充条的Image组件
    public Image progressImg;
    public Image fillImg;

    public TMP_Text coinText;

    public List<TMP_Text> loveTexts;

    private float curProgress; // 当前进度
    private float targetProgress; // 目标进度
    private float elapsedTime; // 已经过去的时间

    #endregion

    #region 参数

    private CanvasGroup canvasGroup;
    private bool isMiniGame;

    /// <summary>
    /// Keeps the completion step to one run per Display, which resets it.
    /// </summary>
    private bool isComplete = false;

    #endregion

    #region UnityFunc

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        canvasGroup = transform.GetComponent<CanvasGroup>();
    }

    public void OnEnable()
    {
        MessageCenter.AddMsgListener("ReadyToPlayVideo", OnReadyPlay);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("ReadyToPlayVideo", OnReadyPlay);
    }

    private void OnReadyPlay(object[] kv)
    {
        MediaPlayerManager.Instance.PauseVideo();
    }

    public override void Display(params object[] list)
    {
        Debug.Log("LoadingPanel Display called, isComplete: " + isComplete.ToString());
        base.Display(list);

        // Time scale is forced to 1 because the bar advances by Time.deltaTime.
        Time.timeScale = 1;
        isMiniGame = (bool) list[0];
        isComplete = false;

        if (tipsListLanguageId.Count > 0)
        {
            int index = Random.Range(0, tipsListLanguageId.Count);
            LocalizationMgr.AddTextNotfication(tip_text.gameObject,tipsListLanguageId[index]);
        }
        
        canvasGroup.alpha = 1;
        curProgress = 0;
        targetProgress = 1;
        fillBar.fillAmount = 0;
        elapsedTime = 0;

        coinText.text = DataManager.Instance.AchievementCoinCount.ToString();
        
        // loveTexts must hold at least four entries, filled with the values for ids 1 to 4.
        for (int i = 0; i < 4; i++)
        {
            loveTexts[i].text = MonoSingleton<GlobalManager>.Instance.videoManager.GetLoveById(i+1).ToString();
        }

        progressImg.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(LocalizationMgr.GetImgById(2));
        fillImg.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(LocalizationMgr.GetImgById(1));
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration;
            // Linear fill: with a duration of 3 and 1.5 seconds elapsed, t is 0.5 and the bar is
            // half full.
            curProgress = Mathf.Lerp(0, targetProgress, t);
        }
        else
        {
            curProgress = targetProgress;
        }

        // Values above 0.99 are shown as a completely full bar.
        if(curProgress>0.99)
        {
            curProgress = 1;
        }
            fillBar.fillAmount = curProgress;


        if(!isComplete && curProgress > 0.99)
        {
            isComplete = true;
            OnCompleteEvent();
            // SetUpdate(true) makes the fade ignore Time.timeScale; the panel closes only when the
            // 0.75-second fade finishes.
            canvasGroup.DOFade(0, 0.75f).SetUpdate(true).OnComplete(() =>
            {
                UIManager.Instance.CloseOrReturnUIForms(UIConst.LoadingPanel);
            });
        }
    }

    #endregion

    #region 事件

    private void OnCompleteEvent()
    {
        MessageCenter.SendMessage("PlayCallReminderAudio");
        if (isMiniGame)
        {
            MessageCenter.SendMessage("MiniGameLoadingFinish");
        }
        else
        {
            MediaPlayerManager.Instance.StartVideo();
        }

    }

    #endregion
}
