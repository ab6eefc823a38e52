/*
 * Drives the screen that plays story video clips, with their audio, subtitles, timed choices and
 * unlocks. Display calls ShowUI, which loads the clip config into cfg and may swap it for a
 * fallback clip when conditions fail. ShowUI then sets up audio, plays the video into
 * displayUGUI1, preloads the follow-up clips, records unlocks and swaps the two display surfaces.
 * Messages from MessageCenter drive what happens next: the near-end message advances through
 * videoManager, and ShowChooseBtn builds option buttons with a countdown that picks an option
 * automatically. Each frame, Update shows the controls on a click, hides them after 3 s, handles
 * keys and fires a time-based achievement. State such as cfg, isPlayEnd, playOverId,
 * preloadVideoCount and playSpeed is shared across these handlers, and ShowUI must run before the
 * others read cfg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenderHeads.Media.AVProVideo;
using SUIFW;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class GameWin : BaseUIForms
{
    #region 核心字段

    /// <summary>
    /// Config of the clip on screen. ShowUI sets it, possibly to the NoConditionNext fallback, and
    /// it is read by the near-end handler, the choice buttons, ShowBtn, the input handling and the
    /// item info panel.
    /// </summary>
    private MovieClipCfg cfg;

    #endregion

    #region frendUI

    public GameObject mainPanel;
    /// <summary>
    /// The two surfaces alternate: each new video is played into displayUGUI1, and Swap then
    /// exchanges the references, so the next video goes to the other surface.
    /// </summary>
    public DisplayUGUI displayUGUI1;
    public DisplayUGUI displayUGUI2;
    public Button close;
    public Button RewindBtn;
    public Button ForwardBtn;
    public Button NextBtn;
    public Button playPauseButton;
    public Button speedUpButton;
    public GameObject Stopimg;
    public GameObject Playimg;
    public SubtitlesUGUI subtitles;
    public GameObject ChooseBtnParent;
    public Button ChooseBtn;
    public Text MovieId;
    public Text videoTime;
    public ItemInforPanel itemInforPanel;
    private CurVideoContainsAchievementInfo curAchievementInfo;
    /// <summary>
    /// While true, Update advances the auto-hide timer. ShowBtn sets it without resetting the
    /// timer, so a stale timer above 3 s hides the bar on the next eligible frame.
    /// </summary>
    private bool isButtonVisible = false;
    /// <summary>
    /// Set by the end-credit paths. While set, the near-end message opens LoginPanel instead of
    /// advancing the story.
    /// </summary>
    private bool isBackLoginPanel = false;
    /// <summary>
    /// Mirrors the play/pause state, so the toggle and the Stopimg/Playimg icons stay in step.
    /// </summary>
    private bool isPlaying = true;

    /// <summary>
    /// 处理玩家选择的时间线
    /// </summary>
    public Image timerSlider;

    public RectTransform timerSliderFx;

    /// <summary>
    /// 检测是否触屏的时间
    /// </summary>
    private float timeSinceLastInteraction = 10f;

    /// <summary>
    /// 调节时间的基数
    /// </summary>
    private float adjustTime = 10f;

    public GameObject phoneBtn;

    /// <summary>
    /// Number of follow-up preloads still pending. Click-to-show controls and the debug skip key
    /// wait for zero. ShowUI sets it to the next-ID count only when encrypted video is played,
    /// otherwise to 0.
    /// </summary>
    private int preloadVideoCount = 0;

    /// <summary>
    /// Clip ID whose natural end triggers PlaySpecial(null), and which gets no choice countdown.
    /// </summary>
    private int specialID = 101507;

    /// <summary>
    /// Handle of the running choice countdown, kept so a button press can stop it before it picks
    /// an option on its own.
    /// </summary>
    private Coroutine countdown;

    /// <summary>
    /// Last requested rate. ShowUI reapplies it at the end, so the speed carries over from clip to
    /// clip.
    /// </summary>
    public float playSpeed = 1f;

    /// <summary>
    /// Passed to SetInfo. It is true only for the first ShowUI on this instance and false from then
    /// on.
    /// </summary>
    private bool showTask = true;

    #endregion


    #region 生命周期函数

    /// <summary>
    /// Reset to 10 on every ShowChooseBtn call before the countdown starts.
    /// </summary>
    public float countdownTime = 10f;

    /// <summary>
    /// Index 0 is shown at normal speed and index 1 at any other speed, so the array needs at least
    /// two sprites.
    /// </summary>
    public Sprite[] speedUpIcon;
    /// <summary>
    /// False while a control button is highlighted, which freezes the auto-hide timer.
    /// </summary>
    private bool isCanHideBtn = true;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        //引用按钮绑定事件
        close.onClick.AddListener(() =>
        {
            // Closing goes back to the current character's story line detail panel and restores
            // normal speed. It also clears any pending ending callback, so a credits sequence
            // cannot continue after leaving.
            UIManager.Instance.CloseOrReturnUIForms(nameof(GameWin));
            var characterCardCfg =
                CharacterCardCfgMgr.Instance.GetDataByID(GlobalManager.Instance.videoManager
                    .GetCurCharacterData().characterID);
            UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel, characterCardCfg);
            //播放速度还原
            playSpeed = 1f;
            SetPlayBackRate(1f);
            if (MediaPlayerManager.Instance.isEnding)
            {
                MediaPlayerManager.Instance.isEnding = false;
                MediaPlayerManager.Instance.endCb = null;
            }
        });
        RewindBtn.onClick.AddListener(OnClickRewindBtn);
        ForwardBtn.onClick.AddListener(OnClickForwardBtn);
        NextBtn.onClick.AddListener(OnClickNextBtn);
        playPauseButton.onClick.AddListener(OnPlayPauseBtn);
        speedUpButton.onClick.AddListener(() =>
        {
            // Two-state toggle: 1 becomes 1.25, and any other value returns to 1.
            if (playSpeed == 1f)
            {
                SetPlayBackRate(1.25f);
            }
            else
            {
                SetPlayBackRate(1f);
            }
        });
        // Each of these four buttons reports hover state, so the bar stays up while the pointer is
        // over any of them.
        RewindBtn.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
        ForwardBtn.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
        NextBtn.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
        playPauseButton.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
    }

    private void OnUIStateChange(UIState state, Transform owner)
    {
        // The most recent state change from any of the four buttons decides the flag; leaving a
        // highlighted button sets it back to true.
        isCanHideBtn = state != UIState.Highlight;
    }

    public void SetPlayBackRate(float speed)
    {
        // During a QTE the player and all audio are forced to 1x, but playSpeed still records the
        // request. The next SetPlayBackRate(playSpeed), such as the one at the end of ShowUI, then
        // applies it after the QTE. The icon is not changed in this branch.
        if (GlobalManager.Instance.qteManager.isQte())
        {
            MediaPlayerManager.Instance.SetPlayerBack(1f);
            AudioManager.Instance.manSource.PlaybackRate = 1f;
            AudioManager.Instance.bgmSource.pitch = 1f;
            AudioManager.Instance.videoBGMSource.pitch = 1f;
            playSpeed = speed;
        }
        else
        {
            MediaPlayerManager.Instance.SetPlayerBack(speed);
            AudioManager.Instance.manSource.PlaybackRate = speed;
            AudioManager.Instance.bgmSource.pitch = speed;
            AudioManager.Instance.videoBGMSource.pitch = speed;
            playSpeed = speed;
            print(speed);
            // Example: speed 1.25 selects speedUpIcon[1], and 1 selects speedUpIcon[0].
            speedUpButton.GetComponent<Image>().sprite = speed == 1 ? speedUpIcon[0] : speedUpIcon[1];
        }
    }


    public override void Hiding()
    {
        // Tears down the clip-specific state: video BGM, task and QTE managers, the task and
        // special-choice panels if they are shown, and the love effects, through a broadcast.
        base.Hiding();

        AudioManager.Instance.StopVideoBGM();
        AudioManager.Instance.ClearVideoBGM();
        GlobalManager.Instance.TaskManager.Reset();
        GlobalManager.Instance.qteManager.Reset();
        var ui = UIManager.Instance.GetUIForms(nameof(TaskPanel));
        if (ui != null && ui.isShow)
        {
            UIManager.Instance.CloseOrReturnUIForms(nameof(TaskPanel));
        }

        var ui2 = UIManager.Instance.GetUIForms(nameof(SpecialChoosePanel));
        if (ui2 != null && ui2.isShow)
        {
            UIManager.Instance.CloseOrReturnUIForms(nameof(SpecialChoosePanel));
        }


        //删除关于Effect的爱心
        MessageCenter.SendMessage("DistroyLoveEffect");
    }

    #endregion

    #region Event

    public void OnEnable()
    {
        // Listeners live only while the window is enabled. OnDisable removes the same six, so a
        // hidden window reacts to none of these messages.
        MessageCenter.AddMsgListener("LessThanAsecond", OnLessThanAsecond);
        MessageCenter.AddMsgListener("PauseGame", PauseGame);
        MessageCenter.AddMsgListener("SpecialPlay", PlaySpecial);
        MessageCenter.AddMsgListener("ShowSubtitles", ShowSubtitles);
        MessageCenter.AddMsgListener("PreloadVideoFinish", OnPreloadVideoFinish);
        MessageCenter.AddMsgListener("IsInQte", OnQte);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("LessThanAsecond", OnLessThanAsecond);
        MessageCenter.RemoveMsgListener("PauseGame", PauseGame);
        MessageCenter.RemoveMsgListener("SpecialPlay", PlaySpecial);
        MessageCenter.RemoveMsgListener("ShowSubtitles", ShowSubtitles);
        MessageCenter.RemoveMsgListener("PreloadVideoFinish", OnPreloadVideoFinish);
        MessageCenter.RemoveMsgListener("IsInQte", OnQte);
    }

    private void ShowSubtitles(object[] kv)
    {
        // Subtitles show only when showSubtitlesType is 0. This runs at the start of every ShowUI
        // and again on each ShowSubtitles message.
        subtitles.gameObject.SetActive(GlobalManager.Instance.videoManager.showSubtitlesType == 0);
    }

    private void OnPreloadVideoFinish(object[] kv)
    {
        // A late report from an earlier clip's preload must not take the count below zero.
        if (preloadVideoCount > 0)
            preloadVideoCount--;
    }
    private void OnQte(object[] kv)
    {
        HidePauseButton();
    }

    private void OnLessThanAsecond(object[] kv)
    {
        // The checks run in order. An active ending sequence is left to its callback. A Loop 1
        // clip already ran CheckNext in ShowUI. The credits flag returns to login, and a QTE jump
        // hands over to the QTE manager. Only after all of these does normal advancing happen.
        if (MediaPlayerManager.Instance.isEnding)
        {
            return;
        }

        if (cfg.Loop == 1)
        {
            return;
        }

        if (isBackLoginPanel)
        {
            UIManager.Instance.ShowUIForms(UIConst.LoginPanel);
            return;
        }

        if (GlobalManager.Instance.qteManager.IsQteJump())
        {
            GlobalManager.Instance.qteManager.QtePlayNext();
            return;
        }

        GlobalManager.Instance.videoManager.SetFinish(cfg.ID);
        HidePauseButton();
        // Once isPlayEnd is set, the click-to-show controls and every key in HandleInput are
        // ignored until the next ShowUI.
        isPlayEnd = true;
        // A nonzero playOverId means a special clip from PlaySpecial just ended, so its stored
        // follow-up ID is played instead of the usual next check.
        if (playOverId != 0)
        {
            GlobalManager.Instance.videoManager.PlayNext(cfg.ID, playOverId);
        }
        else
        {
            // The specialID clip also starts the looping special video through PlaySpecial(null),
            // and CheckNext still runs right after.
            if (cfg.ID == specialID)
            {
                PlaySpecial(null);
            }

            GlobalManager.Instance.videoManager.CheckNext();
        }
    }

    private bool isPlayEnd = false;

    private void OnPlayPauseBtn()
    {
        if (isPlaying)
        {
            Pause();
        }
        else
        {
            Play();
        }
    }

    #endregion

    #region 播放

    private void Play()
    {
        MediaPlayerManager.Instance.StartVideo();
        Stopimg.SetActive(true);
        Playimg.SetActive(false);
        isPlaying = true;
    }

    private void Pause()
    {
        MediaPlayerManager.Instance.PauseVideo();
        Stopimg.SetActive(false);
        Playimg.SetActive(true);
        isPlaying = false;
    }

    private void PauseGame(object[] kv)
    {
        // kv[0] must be a bool. true pauses the video and freezes the time scale at 0, which also
        // stops the Time.deltaTime countdown, the auto-hide timer and scaled WaitForSeconds
        // delays.
        var value = (bool)kv[0];
        Debug.Log($"暂停了游戏：{value}");
        if (value)
        {
            Pause();
        }
        else
        {
            Play();
        }

        Time.timeScale = value ? 0 : 1;
    }

    #endregion

    #region 点击事件

    /// <summary>
    /// 后退
    /// </summary>
    private void OnClickRewindBtn()
    {
        // Seeks back by the fixed GameConst.VideoAdjustTime; the forward button below uses the
        // same step.
        MediaPlayerManager.Instance.StepBackVideo(GameConst.VideoAdjustTime);
    }

    /// <summary>
    /// 快进
    /// </summary>
    private void OnClickForwardBtn()
    {
        MediaPlayerManager.Instance.ForwardVideo(GameConst.VideoAdjustTime);
    }

    /// <summary>
    /// 跳过
    /// </summary>
    public void OnClickNextBtn()
    {
        // During a QTE the pending QTE configs are cleared before jumping to the end. Play then
        // resets the icons and isPlaying to the playing state.
        if (GlobalManager.Instance.qteManager.isQte())
        {
            GlobalManager.Instance.qteManager._qteCfgs.Clear();
        }

        MediaPlayerManager.Instance.GotoVideoEnd();
        Play();
    }

    #endregion

    #region 选项

    public void ShowChooseBtn(List<int> chooseIds)
    {
        ChooseBtnParent.SetActive(true);
        // Unity's Destroy is deferred to the end of the frame, so childCount stays constant and
        // indexing through the old children here is valid.
        for (int i = 0; i < ChooseBtnParent.transform.childCount; i++)
        {
            Destroy(ChooseBtnParent.transform.GetChild(i).gameObject);
        }

        // First pass: if any option has CompleteConditon > 0, the judge flag is set and the value
        // comes from the last such option. Example: options with 0, 7 and 9 give 9.
        bool isConditionJudge = false;
        int CompleteConditon = 0;
        for (int i = 0; i < chooseIds.Count; i++)
        {
            var clipCfg = MovieClipCfgMgr.Instance.GetDataByID(chooseIds[i]);
            if (clipCfg.CompleteConditon > 0)
            {
                isConditionJudge = true;
                CompleteConditon = clipCfg.CompleteConditon;
            }
        }


        for (int i = 0; i < chooseIds.Count; i++)
        {
            var info = MovieClipCfgMgr.Instance.GetDataByID(chooseIds[i]);
            // The layout group is switched for each option, so the state left after the loop, set
            // by the last option's SetPos, is the one layout uses.
            if (info.SetPos > 0)
            {
                ChooseBtnParent.GetComponent<HorizontalLayoutGroup>().enabled = false;
            }
            else
            {
                ChooseBtnParent.GetComponent<HorizontalLayoutGroup>().enabled = true;
            }

            var obj = Instantiate(ChooseBtn.gameObject, ChooseBtnParent.transform);
            // Options with a nonzero PosX are placed by hand. anchoredPosition is a Vector2, so
            // PosZ is dropped.
            if (info.PosX != 0)
            {
                print(info.PosX);
                (obj.transform as RectTransform).anchoredPosition = new Vector3(info.PosX, info.PosY, info.PosZ);
            }

            // The index is copied so each click lambda keeps its own value rather than the shared
            // loop variable. The second Init argument is true for the first half: with 3 options,
            // 3/2 = 1, so only index 0 is true.
            int index = i;
            //选项增加倒计时，倒计时结束后自动跳到下一段视频

            obj.GetComponent<ChooseBtn>().Init(info, i < chooseIds.Count / 2, () =>
            {
                if (isConditionJudge)
                {
                    print("进入条件判断");
                    print((info.CompleteConditon > 0));
                    // On a click, the condition ID from the first pass is written: true if this
                    // option has its own CompleteConditon, false otherwise. Example: clicking the
                    // option with 0 in the 0/7/9 case writes condition 9 as false.
                    DataManager.Instance.SetCondition(CompleteConditon, info.CompleteConditon > 0);
                }

                // The countdown is stopped first, so it cannot also pick an option after this
                // click.
                if (countdown != null)
                {
                    StopCoroutine(countdown);
                }

                GlobalManager.Instance.videoManager.PlayNext(cfg.ID, chooseIds[index]);
            }, isConditionJudge);
        }

        //彩蛋视频和循环视频就算了
        if (cfg.ID != specialID && cfg.Loop != 1 && cfg.Loop != 2)
        {
            // No countdown for the specialID clip or for clips with Loop 1 or 2. Otherwise the bar
            // is reset full, with the effect at x = 1131.
            countdownTime = 10;
            timerSlider.transform.parent.gameObject.SetActive(true);
            timerSlider.fillAmount = 1;
            timerSliderFx.anchoredPosition = new Vector3(1131, 0);
            //时间条感觉不是很顺滑暂时将逻辑切换成一个线性函数
            countdown = StartCoroutine(StartSmoothCountdown(countdownTime, chooseIds));
        }
    }

    /// <summary>
    /// 检测是否需要获得道具
    /// </summary>
    /// <param name="info"></param>
    public void CheckGetItem(MovieClipCfg info)
    {
        // Each item is granted at once through GetItemById, and its popup is shown later by a
        // separate coroutine per item.
        if (info.GetItemIds.Count > 0)
        {
            foreach (var t in info.GetItemIds)
            {
                DataManager.Instance.GetItemById(t);
                StartCoroutine(StartSmoothShowGetItem(t, info.GetItemDelayTime));
            }
        }
    }

    private IEnumerator StartSmoothShowGetItem(int itemId, float delayTime)
    {
        var itemCfg = InventoryInfoCfgMgr.Instance.GetDataByID(itemId);
        yield return new WaitForSeconds(0.5f);
        print("播放时间"+((float)MediaPlayerManager.Instance.MainMediaPlayer.Control.GetCurrentTime()).ToString());
        // After a fixed 0.5 s of scaled time, this polls every frame until the main player reaches
        // delayTime. A delay at or below 0.5 therefore shows the popup right after the wait.
        while ((float)MediaPlayerManager.Instance.MainMediaPlayer.Control.GetCurrentTime() < delayTime)
        {
            print("播放时间"+((float)MediaPlayerManager.Instance.MainMediaPlayer.Control.GetCurrentTime()).ToString());
            yield return null;
        }
        UIManager.Instance.ShowUIForms("GetItemPanel",itemCfg);
    }

    //读秒
    private IEnumerator StartSmoothCountdown(float countdownValue, List<int> chooseIds)
    {
        float currentTime = countdownValue;

        while (currentTime > 0)
        {
            currentTime -= Time.deltaTime;
            // Fill and effect position are scaled against 10 s, whatever countdownValue is.
            // Example: 4 s left gives a fill of 0.4 and the effect at x = 452.4.
            timerSlider.fillAmount = currentTime / 10;
            timerSliderFx.anchoredPosition = new Vector3(currentTime / 10 * 1131, 0);
            yield return null;
        }

        currentTime = 0;
        timerSlider.fillAmount = currentTime / 10;
        // On expiry, the first option in list order whose Condition passes is played. If none
        // passes, nothing is played and the options stay on screen.
        foreach (var chooseId in chooseIds)
        {
            var info = MovieClipCfgMgr.Instance.GetDataByID(chooseId);
            if (GlobalManager.Instance.conditionManager.CheckCondition(info.Condition) == true)
            {
                GlobalManager.Instance.videoManager.PlayNext(cfg.ID, chooseId);
                if (info.CompleteConditon > 0)
                {
                    // Unlike the click path, this writes the chosen option's own CompleteConditon.
                    DataManager.Instance.SetCondition(info.CompleteConditon, info.CompleteConditon > 0);
                }

                break;
            }
        }
    }

    #endregion

    #region 显示界面

    public override void Display(params object[] list)
    {
        // A call with no arguments does nothing. Otherwise both surfaces are hidden before ShowUI
        // starts the next video, and the loading panel is shown with false afterwards.
        if (list.Length == 0) return;
        displayUGUI1.gameObject.SetActive(false);
        displayUGUI2.gameObject.SetActive(false);
        base.Display(list);
        ShowUI(list);
        UIManager.Instance.ShowUIForms(UIConst.LoadingPanel, false);
    }

    /// <summary>
    /// 四秒之后询问是否打开
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpenChooseManVoice()
    {
        // After 4 s the video is paused for the voice prompt. Both answers resume playback; yes
        // sets voice state 0 and no sets 1.
        yield return new WaitForSeconds(4f);
        isPlaying = false;
        Pause();
        Action okCb = () =>
        {
            AudioManager.Instance.SetManVoiceState(0);
            Play();
        };
        Action noCb = () =>
        {
            AudioManager.Instance.SetManVoiceState(1);
            Play();
        };
        UIManager.Instance.ShowUIForms(nameof(PopUpNewPanel), LocalizationMgr.GetWordByDirect(15036), okCb, noCb);
    }

    public void ShowUI(params object[] list)
    {
        ShowSubtitles(null);
        // Per-clip flags are reset before loading. list[0] must be the int clip ID, and an
        // optional bool in list[1] controls the fade.
        playOverId = 0;
        isPlayEnd = false;
        isBackLoginPanel = false;
        var id = (int)list[0];


        cfg = MovieClipCfgMgr.Instance.GetDataByID(id);
        // An unknown ID closes the window instead of playing anything.
        if (cfg == null)
        {
            UIManager.Instance.CloseOrReturnUIForms("GameWin");
            return;
        }
        // The fallback is one hop only: the NoConditionNext clip's own Condition is not checked,
        // and its ID is what videoManager receives.
        if (cfg.Condition.Count > 0)
        {
            if (GlobalManager.Instance.conditionManager.CheckCondition(cfg.Condition) == false)
            {
                var cfg2 = MovieClipCfgMgr.Instance.GetDataByID(cfg.NoConditionNext);
                id = cfg.NoConditionNext;
                cfg = cfg2;
            }
        }
        GlobalManager.Instance.videoManager.SetInfo(id, this, showTask);
        showTask = false;

        CheckGetItem(cfg);

        // Passed as the last PlayVideo argument: 0.1 normally, and 10 when the next step is a
        // selection.
        float time = 0.1f;

        if (GlobalManager.Instance.videoManager.NextIsSelect())
        {
            time = 10;
        }
        // The first two parts from AnalysisStr build the background and voice resource paths. A
        // non-empty AudioPath replaces the background clip, and the third SetVideoAudio argument
        // reports that override.
        var list2 = GlobalManager.Instance.videoManager.AnalysisStr(cfg.Film);
        var bg = GlobalManager.Instance.resourceManager.LoadAudioClip(
            string.Format(GameConst.CharacterAudioBG_ResPath, list2[0], list2[1]));
        var man = string.Format(GameConst.CharacterAudioMan_ResPath, list2[0], list2[1]);
        if (cfg.AudioPath != "")
        {
            bg = GlobalManager.Instance.resourceManager.LoadAudioClip(cfg.AudioPath);
            
        }

        AudioManager.Instance.SetVideoAudio(bg, man,cfg.AudioPath != "");
        AudioManager.Instance.StopVoice();
        // Fade is the default. It drops to None when list[1] is false or the clip has CloseFixed
        // 1.
        var tp = TransitionType.Fade;
        if (list.Length > 1 && (bool)list[1] == false)
        {
            tp = TransitionType.None;
        }

        if (cfg.CloseFixed == 1)
        {
            tp = TransitionType.None;
        }

        // Both Loop 1 and Loop 2 clips play looped, and the Loop value itself is passed along as
        // well.
        MediaPlayerManager.Instance.PlayVideo(cfg.Film, displayUGUI1, cfg.Loop == 1 || cfg.Loop == 2,cfg.Loop, MediaPlayerShowType.Fixed,
            tp, time);

        if (GlobalConfig.Instance.isPlayEncryptVideo)
        {
            preloadVideoCount = GlobalManager.Instance.videoManager.GetNextIds().Count;
        }
        else
        {
            preloadVideoCount = 0;
        }


        var list1 = GlobalManager.Instance.videoManager.GetNextIds();

        // Inside this loop, cfg is the loop variable and hides the field. The field still holds
        // the current clip for the code after the loop.
        foreach (var cfg in list1)
        {
            if (cfg.Film != null)
            {
                MediaPlayerManager.Instance.PreloadVideo(cfg.Film);
            }
        }

        HidePauseButton();
        ChooseBtnParent.SetActive(false);
        timerSlider.transform.parent.gameObject.SetActive(false);
        MovieId.text = "ID:" + cfg.ID;

        //处理成就相关
        curAchievementInfo = null;
        // Scans type 0 achievements for this clip ID. The trigger time is the TriggerTime at the
        // matching Param index, taken from the last match. If several achievements match, only the
        // last is tracked.
        foreach (var achievementCfg in GlobalManager.Instance.achievementManager.achievementTypeToInfoDic[0])
        {
            if (achievementCfg.Param.Contains(cfg.ID))
            {
                CurVideoContainsAchievementInfo info = new CurVideoContainsAchievementInfo();
                info.achievementId = achievementCfg.AchievementId;
                info.time = 0;
                info.triggered = false;
                for (var i = 0; i < achievementCfg.Param.Count; i++)
                {
                    if (achievementCfg.Param[i] == cfg.ID)
                    {
                        info.time = achievementCfg.TriggerTime[i];
                    }
                }

                curAchievementInfo = info;
            }
        }


        //处理剧情解锁
        foreach (var CharacterArchive in CharacterArchiveCfgMgr.Instance.Dict.Values)
        {
            for (var i = 0; i < CharacterArchive.UnlockVideos.Count; i++)
            {
                var videoID = CharacterArchive.UnlockVideos[i];
                if (videoID.Equals(cfg.ID))
                {
                    DataManager.Instance.UnlockArchivesInfo(CharacterArchive.ID, i);
                }
            }
        }

        //处理cc解锁
        foreach (var rankCfg in RankCfgMgr.Instance.Dict.Values)
        {
            // Each rank whose UnlockVideos contains this clip unlocks its character; a duplicate
            // ID in the list unlocks it again.
            foreach (var videoID in rankCfg.UnlockVideos)
            {
                if (videoID.Equals(cfg.ID))
                {
                    DataManager.Instance.UnlockRankCharacter(rankCfg.ID);
                }
            }
        }

        // Icons and isPlaying are reset to playing, because PlayVideo has just started the new
        // clip.
        Stopimg.SetActive(true);
        Playimg.SetActive(false);
        isPlaying = true;
        ShowBtn();
        itemInforPanel.gameObject.SetActive(false);
        // A Loop 1 clip is marked ended right away and CheckNext runs now, since the near-end
        // message returns early for Loop 1.
        if (cfg.Loop == 1)
        {
            isPlayEnd = true;
            GlobalManager.Instance.videoManager.CheckNext();
        }

        // The surface just played into becomes displayUGUI2, so the next PlayVideo targets the
        // other surface. Subtitles are rebound to the new main player.
        Swap(ref displayUGUI1, ref displayUGUI2);
        subtitles.ChangeMediaPlayer(MediaPlayerManager.Instance.MainMediaPlayer);

        // The phone button is shown only for these three clip IDs.
        phoneBtn.gameObject.SetActive(cfg.ID == 101304 || cfg.ID == 101403 || cfg.ID == 101405);
        // Reapplies the stored speed to the new player and audio; during a QTE this stays at 1x.
        SetPlayBackRate(playSpeed);
    }

    public void ShowEndCredits(string endingVideoIdentifier, string extraEnding)
    {
        // Plays the ending with no clip audio and registers endCb. When it fires, the callback
        // loads the extra ending's audio, plays that video on the other surface and clears the
        // ending state. The credits flag then sends the near-end message to LoginPanel.
        AudioManager.Instance.SetVideoAudio(null, null);
        isPlayEnd = false;
        MediaPlayerManager.Instance.PlayVideo(endingVideoIdentifier, displayUGUI1, false, 0, MediaPlayerShowType.Fixed,
            TransitionType.None, 0.01f);
        Swap(ref displayUGUI1, ref displayUGUI2);
        MediaPlayerManager.Instance.isEnding = true;
        MediaPlayerManager.Instance.endCb = () =>
        {
            print(extraEnding);
            isBackLoginPanel = true;
            GlobalManager.Instance.achievementManager.UnlockAchievement(69);
            var list2 = GlobalManager.Instance.videoManager.AnalysisStr(extraEnding);
            var bg = GlobalManager.Instance.resourceManager.LoadAudioClip(
                string.Format(GameConst.CharacterAudioBG_ResPath, list2[0], list2[1]));
            var man = string.Format(GameConst.CharacterAudioMan_ResPath, list2[0], list2[1]);
            AudioManager.Instance.SetVideoAudio(bg, man);
            AudioManager.Instance.videoBGMSource.Play();
            MediaPlayerManager.Instance.PlayVideo(extraEnding, displayUGUI1, false, 0, MediaPlayerShowType.Fixed,
                TransitionType.None, 0.01f);
            MediaPlayerManager.Instance.MainMediaPlayer.Loop = false;
            MediaPlayerManager.Instance.isEnding = false;
            MediaPlayerManager.Instance.endCb = null;
        };
    }

    public void ShowEndCredits(string extraEnding)
    {
        AudioManager.Instance.SetVideoAudio(null, null);
        // Here isPlayEnd starts true, so clicks and keys are ignored from the start. The callback
        // opens LoginPanel directly. isEnding is not cleared in it, so the near-end handler keeps
        // returning early.
        isPlayEnd = true;
        isBackLoginPanel = true;
        MediaPlayerManager.Instance.PlayVideo(extraEnding, displayUGUI1, false, 0, MediaPlayerShowType.Fixed,
            TransitionType.None, 0.01f);
        Swap(ref displayUGUI1, ref displayUGUI2);
        MediaPlayerManager.Instance.isEnding = true;
        MediaPlayerManager.Instance.endCb = () =>
        {
            print(extraEnding);
            isBackLoginPanel = true;
            GlobalManager.Instance.achievementManager.UnlockAchievement(69);
            UIManager.Instance.ShowUIForms(UIConst.LoginPanel);
            MediaPlayerManager.Instance.endCb = null;
        };
    }

    #endregion

    private void ShowBtn(bool canShow = true)
    {
        // Rewind, forward and next appear only for clips already finished before and outside a
        // QTE. The speed button appears outside a QTE whenever canShow is true.
        isButtonVisible = true;

        if (GlobalManager.Instance.videoManager.GetIsFinish(cfg.ID) && canShow &&
            !GlobalManager.Instance.qteManager.IsQte())
        {
            RewindBtn.gameObject.SetActive(true);
            ForwardBtn.gameObject.SetActive(true);
            NextBtn.gameObject.SetActive(true);
        }
        else
        {
            RewindBtn.gameObject.SetActive(false);
            ForwardBtn.gameObject.SetActive(false);
            NextBtn.gameObject.SetActive(false);
            speedUpButton.gameObject.SetActive(false);
            // When IsQte is true, this reads _qteCfgs[0], so that list must then hold at least one
            // entry.
            if (GlobalManager.Instance.qteManager.IsQte() &&
                GlobalManager.Instance.videoManager.GetIsFinish(GlobalManager.Instance.qteManager._qteCfgs[0]
                    .MovieClipID))
            {
                NextBtn.gameObject.SetActive(false);
            }
        }

        if (!GlobalManager.Instance.qteManager.IsQte() && canShow)
        {
            speedUpButton.gameObject.SetActive(true);
        }
        else
        {
            speedUpButton.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        //如果有视频还没预加载完成 不执行
        if (preloadVideoCount == 0)
        {
            // A click shows the controls only when no preload is pending, the clip has not ended,
            // the ID is not 101003 and QTEPanel is not shown.
            if (Input.GetMouseButtonDown(0))
            {
                if (!isPlayEnd && cfg.ID != 101003)
                {
                    var qte = UIManager.Instance.GetUIForms("QTEPanel");
                    if (qte == null || !qte.isShow)
                    {
                        ShowPauseButton();
                    }
                }
            }
        }

        if (isButtonVisible)
        {
            // The timer only counts while no control is highlighted. Example: shown at 0 s with a
            // hover from 1 s to 2 s, the bar hides at about 4 s.
            if (isCanHideBtn)
            {
                timeSinceLastInteraction += Time.deltaTime;

                if (timeSinceLastInteraction > 3f)
                {
                    HidePauseButton();
                }
            }
        }

        HandleInput();

        if (MediaPlayerManager.Instance.MainMediaPlayer != null)
        {
            // Rounded to one decimal, so 12.345 shows as 12.3, and this rounded value is also what
            // the achievement check compares.
            var currentTime = (float)Math.Round(MediaPlayerManager.Instance.MainMediaPlayer.Control.GetCurrentTime(), 1);
            videoTime.text = currentTime.ToString();
            if (curAchievementInfo != null && !curAchievementInfo.triggered && currentTime >= curAchievementInfo.time)
            {
                // triggered is set before the check, so a failed check for achievement 68 is not
                // retried during this clip.
                curAchievementInfo.triggered = true;
                //探索成就纯粹的作弊！检测是否解锁了全部节点
                if (curAchievementInfo.achievementId == 68)
                {
                    var curCharacterData = GlobalManager.Instance.videoManager.GetCurCharacterData();
                    // Achievement 68 needs unlocked count / node count of at least 1; 9 of 10
                    // gives 0.9 and returns without unlocking.
                    if ((float)curCharacterData.UnlockedInfoDic.Count / curCharacterData.nodeDic.Count < 1)
                    {
                        return;
                    }
                }

                GlobalManager.Instance.achievementManager.UnlockAchievement(curAchievementInfo.achievementId);
            }
        }
    }

    private void HandleInput()
    {
        // All keys are ignored after the clip ends. K and L work only in debug mode. Space, the
        // arrows and Q are blocked while PhoneViewPanel is shown, and the arrows and Q need an
        // already finished clip.
        if (!isPlayEnd)
        {
            if (GlobalConfig.Instance.openDebugMode && Input.GetKeyDown(KeyCode.K) &&
                preloadVideoCount == 0) //跳转下个视频
            {
                OnClickNextBtn();
            }

            if (GlobalConfig.Instance.openDebugMode && Input.GetKeyDown(KeyCode.L))
            {
                MovieId.gameObject.SetActive(!MovieId.gameObject.activeSelf);
            }

            if (Input.GetKeyDown(KeyCode.Space) && !GlobalManager.Instance.qteManager.IsQte())
            {
                var ui = UIManager.Instance.GetUIForms("PhoneViewPanel");
                if (ui == null || !ui.isShow)
                {
                    OnPlayPauseBtn();
                }
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow) &&
                GlobalManager.Instance.videoManager.GetIsFinish(cfg.ID))
            {
                var ui = UIManager.Instance.GetUIForms("PhoneViewPanel");
                if (ui == null || !ui.isShow)
                {
                    OnClickRewindBtn();
                }
            }

            if (Input.GetKeyDown(KeyCode.RightArrow) &&
                GlobalManager.Instance.videoManager.GetIsFinish(cfg.ID))
            {
                var ui = UIManager.Instance.GetUIForms("PhoneViewPanel");
                if (ui == null || !ui.isShow)
                {
                    OnClickForwardBtn();
                }
            }

            if (Input.GetKeyDown(KeyCode.Q) &&
                GlobalManager.Instance.videoManager.GetIsFinish(cfg.ID) &&
                !GlobalManager.Instance.qteManager.IsQte())
            {
                var ui = UIManager.Instance.GetUIForms("PhoneViewPanel");
                if (ui == null || !ui.isShow)
                {
                    OnClickNextBtn();
                }
            }
        }
    }

    private void ShowPauseButton()
    {
        // Shows RewindBtn's parent object and restarts the 3 s hide timer.
        RewindBtn.transform.parent.gameObject.SetActive(true);
        isButtonVisible = true;
        timeSinceLastInteraction = 0f;
    }

    private void HidePauseButton()
    {
        RewindBtn.transform.parent.gameObject.SetActive(false);
        isButtonVisible = false;
    }

    private void Swap<T>(ref T lhs, ref T rhs)
    {
        T temp = lhs;
        lhs = rhs;
        rhs = temp;
    }

    public void ShowItemInfoPanel()
    {
        // After a 1 s scaled delay, the panel is built from whatever cfg holds at that moment,
        // which may be a newer clip.
        StartCoroutine(CoroutineShowItemInfo());
    }

    private IEnumerator CoroutineShowItemInfo()
    {
        yield return new WaitForSeconds(1);
        itemInforPanel.Init(cfg);
    }

    #region 彩蛋

    /// <summary>
    /// Nonzero while a SpecialPlay message's clip is running. The near-end handler then plays this
    /// ID next. It is reset in ShowUI and on Stop.
    /// </summary>
    private int playOverId = 0;

    public void PlaySpecial(object[] kv)
    {
        // A null kv or "Stop" plays clip 101708's video looped with background audio only.
        // Otherwise kv[0] must be the video path and kv[1] the int follow-up ID.
        if (kv == null || (string)kv[0] == "Stop")
        {
            playOverId = 0;
            string str = MovieClipCfgMgr.Instance.GetDataByID(101708).Film;
            var list = GlobalManager.Instance.videoManager.AnalysisStr(str);

            var bg = GlobalManager.Instance.resourceManager.LoadAudioClip(
                string.Format(GameConst.CharacterAudioBG_ResPath, list[0], list[1]));
            AudioManager.Instance.SetVideoAudio(bg, null);
            MediaPlayerManager.Instance.PlayVideo(str, displayUGUI1, true, 0, MediaPlayerShowType.Fixed,
                TransitionType.Fade, 0.01f);
            StartCoroutine(PlayVideo());
            subtitles.ChangeMediaPlayer(MediaPlayerManager.Instance.MainMediaPlayer);


            Swap(ref displayUGUI1, ref displayUGUI2);
            return;
        }

        var path = (string)kv[0];
        playOverId = (int)kv[1];
        var list2 = GlobalManager.Instance.videoManager.AnalysisStr(path);
        var bg2 = GlobalManager.Instance.resourceManager.LoadAudioClip(
            string.Format(GameConst.CharacterAudioBG_ResPath, list2[0], list2[1]));
        var man2 = string.Format(GameConst.CharacterAudioMan_ResPath, list2[0], list2[1]);
        AudioManager.Instance.SetVideoAudio(bg2, man2);
        MediaPlayerManager.Instance.PlayVideo((string)kv[0], displayUGUI1, false, 0, MediaPlayerShowType.Fixed,
            TransitionType.Fade, 0.01f);
        // After the fade starts, audio is realigned to the new video by the coroutine below;
        // subtitles are then rebound and the surfaces swapped as in ShowUI.
        StartCoroutine(PlayVideo());
        subtitles.ChangeMediaPlayer(MediaPlayerManager.Instance.MainMediaPlayer);


        Swap(ref displayUGUI1, ref displayUGUI2);
    }

    private IEnumerator PlayVideo()
    {
        print("执行了");
        yield return new WaitForSeconds(0.1f);
        // After 0.1 s, the audio is seeked to the video's current time, so audio and picture start
        // from the same point.
        var currtime = (float)MediaPlayerManager.Instance.MainMediaPlayer.Control.GetCurrentTime();
        AudioManager.Instance.Seek(currtime);
    }

    #endregion


    /// <summary>
    /// Tracks the single achievement tied to the current clip. time is compared with rounded
    /// playback seconds, and triggered keeps it from firing twice.
    /// </summary>
    private class CurVideoContainsAchievementInfo
    {
        public float time;
        public int achievementId;
        public bool triggered;
    }
}
