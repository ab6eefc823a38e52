/*
 * Runs a number-guessing puzzle panel. A looping main video plays while three hint buttons play
 * hint clips, and the player taps numbered buttons to enter up to three numbers, then confirms.
 * Display resets the entry, picks the hint clip ids by team type and starts the main video. The
 * number, backspace, refresh and check handlers all share the entry list. A correct set opens the
 * game-over panel; a wrong one pulses a red vignette that OnUpdate animates for 2.5 seconds and,
 * from the second miss on, shows a skip button.
 */
using System.Collections.Generic;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using SUIFW;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CuttingClothesGamePanel : BaseUIForms
{
    public Button closeBtn;

    #region 提示按钮

    public Button tipBtn1;
    public Button tipBtn2;
    public Button tipBtn3;

    #endregion

    #region 答案按钮（第一页）

    public Button jumpBtn;
    public Button backBtn; //退格键
    public Button okBtn; //确认检查
    public TMPro.TextMeshProUGUI[] posTxt; //答案文字
    public Transform numberBtns;
    #endregion
    #region 播放界面
    public DisplayUGUI mainDisplay;
    public DisplayUGUI subDisplay;
    public SubtitlesUGUI subtitles;
    public GameObject subDisplayObj;
    public Button backTipsVideo;
    #endregion

    private Dictionary<int, List<LineInfo>> unlockedVideoDic; //解锁的视频
    private List<int> tipVideoids; //这次游戏可以看到的视频，不同球队id对应不同的
    private List<int> resultNumbers;
    /// <summary>
    /// Count of wrong confirmations since Display; two or more reveals the skip button.
    /// </summary>
    private int errorIndex;
    //高光渐变
    private Vignette vignette;
    private float minIntensity = 0.05f; // 最小亮度
    private float maxIntensity = 0.20f; // 最大亮度
    private float cycleDuration = 3.0f; // 一个完整周期的持续时间
    /// <summary>
    /// Set by a wrong answer. While it is true, OnUpdate animates the vignette; OnUpdate or the
    /// skip button clears it.
    /// </summary>
    private bool isDanger;
    private float timer;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        closeBtn.onClick.AddListener(OnClickCloseBtn);
        backTipsVideo.onClick.AddListener(OnBackTipsVideoBtn);
        tipBtn1.onClick.AddListener(OnClicktipBtn1);
        tipBtn2.onClick.AddListener(OnClicktipBtn2);
        tipBtn3.onClick.AddListener(OnClicktipBtn3);
        tipBtn1.gameObject.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
        tipBtn2.gameObject.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
        tipBtn3.gameObject.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
        // Applies the normal look once at start, so each hint button begins with its highLight and
        // tips children hidden.
        OnUIStateChange(UIState.Normal, tipBtn1.transform);
        OnUIStateChange(UIState.Normal, tipBtn2.transform);
        OnUIStateChange(UIState.Normal, tipBtn3.transform);
        jumpBtn.onClick.AddListener(OnClickjumpBtn);
        backBtn.onClick.AddListener(OnClickBackBtn);
        okBtn.onClick.AddListener(OnClickOkBtn);

        // Binds the first ten children of numberBtns to the numbers 1 to 10 in child order. The
        // copy into index gives each listener its own value instead of the shared loop variable.
        for (int i = 1; i <= 10; i++)
        {
            Transform t = numberBtns.GetChild(i - 1);
            int index = i;
            if (t != null)
            {
                Button b = t.GetComponent<Button>();
                if (b != null)
                {
                    b.onClick.AddListener(()=> { OnNumberButtonClick(index); });
                }
                // Each button's Point child pulses its scale toward 1 and back forever, taking 1.5
                // seconds per leg.
                t.Find("Point").transform.DOScale(1.0f, 1.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            }
        }
    }

    private void OnNumberButtonClick(int index)
    {
        
        // Entry is capped at three numbers and further taps are ignored; the same number may be
        // entered more than once.
        if (resultNumbers.Count < 3)
        {
            resultNumbers.Add(index);
            RefreshPosTxt();
        }
    }

    private void RefreshPosTxt()
    {
        // Slot i shows the i-th entered number and stays hidden while fewer numbers exist, so
        // backspace hides the last shown slot again.
        for (int i = 0; i < posTxt.Length; i++)
        {
            if (resultNumbers.Count > i)
            {
                posTxt[i].text = resultNumbers[i].ToString();
                posTxt[i].gameObject.SetActive(true);
            }
            else
            {
                posTxt[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Listeners are added on enable and removed on disable as a matched pair, so a disabled panel
    /// receives none of these messages.
    /// </summary>
    public void OnEnable()
    {
        MessageCenter.AddMsgListener("MediaPlayerEvent", OnMediaPlayerEvent);
        MessageCenter.AddMsgListener("ShowSubtitles", ShowSubtitles);
        MessageCenter.AddMsgListener("PauseGame", PauseGame);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("MediaPlayerEvent", OnMediaPlayerEvent);
        MessageCenter.RemoveMsgListener("ShowSubtitles", ShowSubtitles);
        MessageCenter.RemoveMsgListener("PauseGame", PauseGame);
    }
    private void PauseGame(params object[] kv)
    {
        // The first argument is the pause flag. A timeScale of 0 also makes Time.deltaTime 0,
        // which halts the vignette timer in OnUpdate.
        bool b = (bool)kv[0];
        if (b)
        {
            MediaPlayerManager.Instance.PauseVideo();
        }
        else
        {
            MediaPlayerManager.Instance.StartVideo();
        }
        Time.timeScale = b ? 0 : 1;
    }
    private void ShowSubtitles(params object[] kv)
    {
        // Subtitles are visible only when the video manager's showSubtitlesType is 0.
        subtitles.gameObject.SetActive(MonoSingleton<GlobalManager>.Instance.videoManager.showSubtitlesType == 0);
    }
    private void OnMediaPlayerEvent(params object[] kv)
    {
        MediaPlayerEvent.EventType et = (MediaPlayerEvent.EventType)kv[0];
        switch (et)
        {
            // Whenever a finished-playing event arrives, the main video is started again.
            case MediaPlayerEvent.EventType.FinishedPlaying:
                PlayMainVideo();
                break;
        }
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        // A fresh list per Display clears any numbers left from an earlier visit before the slots
        // are refreshed.
        resultNumbers = new List<int>();
        RefreshPosTxt();
        int ball = MonoSingleton<GlobalManager>.Instance.videoManager.GetBallTeamType();
        // The team type picks which three clip ids hint buttons 1 to 3 play, in list order.
        if (ball == 1)
        {
            tipVideoids = new List<int>
            {
                301302,
                301303,
                301304,
            };
        }
        else if (ball ==2)
        {
            tipVideoids = new List<int>
            {
                301303,
                301304,
                301305,
            };
        }
        // The vignette override is fetched from the shared post-processing profile and switched
        // off, so no red tint carries over.
        UIManager.Instance.postProcessing.profile.TryGet(out vignette);
        if (vignette != null)
        {
            vignette.active = false; 
        }
        //默认播放主视频
        PlayMainVideo();
        ShowSubtitles();
        errorIndex = 0;
        jumpBtn.gameObject.SetActive(false);
    }

    private void PlayMainVideo()
    {
        // AnalysisStr splits the video path into two parts that fill both audio path templates.
        // One path loads the background clip; the other is passed on by name.
        var strs = MonoSingleton<GlobalManager>.Instance.videoManager.AnalysisStr("Main\\3\\301204.mp4");
        AudioClip clip = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format(GameConst.CharacterAudioBG_ResPath,strs[0],strs[1]));
        string name = string.Format(GameConst.CharacterAudioMan_ResPath,strs[0],strs[1]);
        AudioManager.Instance.SetVideoAudio(clip,name);
        AudioManager.Instance.videoBGMSource.Play();
        MediaPlayerManager.Instance.PlayVideo("Main\\3\\301204.mp4", mainDisplay, true);
        subtitles.ChangeMediaPlayer(MediaPlayerManager.Instance.MainMediaPlayer);
    }
    private void OnUIStateChange(UIState state, Transform owner)
    {
        switch (state)
        {
            case UIState.Normal:
                ChooseBtnNormalState(owner);
                break;
            case UIState.Highlight:
                ChooseBtnHightlightedState(owner);
                break;
        }
        // The tips child is shown only in the highlight state.
        owner.transform.Find("tips").gameObject.SetActive(state==UIState.Highlight);
    }
    private void ChooseBtnNormalState(Transform tra)
    {
        tra.Find("highLight").gameObject.SetActive(false);
    }
    private void ChooseBtnHightlightedState(Transform tra)
    {
        tra.Find("highLight").gameObject.SetActive(true);
    }
    private void OnMiniGamePrepare(params object[] kv)
    {
        UIManager.Instance.ShowUIForms("TimeCountdownPanel", 3);
    }

    private void OnClickCloseBtn()
    {
        UIManager.Instance.ShowUIForms(UIConst.LoginPanel);
        UIManager.Instance.CloseOrReturnUIForms(nameof(CuttingClothesGamePanel));
        AudioManager.Instance.StopVideoBGM();
        AudioManager.Instance.ClearVideoBGM();
    }
    
    public override void Hiding()
    {
        base.Hiding();
    }

    private void OnBackTipsVideoBtn()
    {
        // The main player is stopped first, then the main video and its audio are set up again.
        MediaPlayerManager.Instance.MainMediaPlayer.Stop();
        PlayMainVideo();
    }
    private void OnClicktipBtn1()
    {
        PlayTipsVideo(0);
    }
    private void OnClicktipBtn2()
    {
        PlayTipsVideo(1);
    }
    private void OnClicktipBtn3()
    {
        PlayTipsVideo(2);
    }

    private void PlayTipsVideo(int index)
    {
        // Index 0 to 2 matches hint buttons 1 to 3. The clip id is looked up in the movie clip
        // config, whose Film path names the video and, through AnalysisStr, its audio files.
        var t = MovieClipCfgMgr.Instance.GetDataByID(tipVideoids[index]);
        var strs = MonoSingleton<GlobalManager>.Instance.videoManager.AnalysisStr(t.Film);
        AudioClip clip = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format(GameConst.CharacterAudioBG_ResPath, strs[0], strs[1]));
        string name = string.Format(GameConst.CharacterAudioMan_ResPath, strs[0], strs[1]);
        AudioManager.Instance.SetVideoAudio(clip,name);
        MediaPlayerManager.Instance.PlayVideo(t.Film, subDisplay);
        subtitles.ChangeMediaPlayer(MediaPlayerManager.Instance.MainMediaPlayer);
    }
    
    private void OnClickjumpBtn()
    {
        vignette.active = false;
        isDanger = false;
        
        // Skipping hands control back to the video manager with 0 and closes this panel, after the
        // vignette and pulse flag are reset.
        MonoSingleton<GlobalManager>.Instance.videoManager.MiniGameReturn(0);
        UIManager.Instance.CloseOrReturnUIForms(nameof(CuttingClothesGamePanel));
    }
    
    private void OnClickBackBtn()
    {
        if (resultNumbers.Count>0)
        {
            resultNumbers.RemoveAt(resultNumbers.Count - 1);
            RefreshPosTxt();
        }
    }
    private void OnClickOkBtn()
    {
        // A guess passes when the entry holds all three numbers of any group, in any order. Since
        // entry is capped at three, it must be exactly that set: for example, 9, 4, 5 passes while
        // 4, 5, 4 fails.
        List<int> group1 = new List<int> { 4, 5, 9 };
        List<int> group2 = new List<int> { 2, 3, 5 };
        List<int> group3 = new List<int> { 2, 7, 10 };

        if (ContainsGroup(group1) || ContainsGroup(group2) || ContainsGroup(group3))
        {
            MediaPlayerManager.Instance.MainMediaPlayer.Stop();
            AudioManager.Instance.StopVideoBGM();
            // Integer Random.Range excludes the upper bound, so the value passed on is 1 to 9.
            int correctAnswer = Random.Range(1, 10);
            UIManager.Instance.ShowUIForms("EliminateGameOverPanel",correctAnswer,nameof(CuttingClothesGamePanel));
            AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip("AudioClip/UI/Right.ogg"));
        }
        else
        {
            // A miss keeps the entered numbers, tints the vignette red and starts the pulse that
            // OnUpdate plays.
            vignette.color.value = Color.red;
            vignette.active = true;
            isDanger = true;
            errorIndex++;
            AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip("AudioClip/UI/Mistake.ogg"));
            // The second and every later miss show the skip button.
            if (errorIndex >=2)
            {
                jumpBtn.gameObject.SetActive(true);
            }
        }
    }
    bool ContainsGroup(List<int> group)
    {
        return resultNumbers.Contains(group[0]) && resultNumbers.Contains(group[1]) && resultNumbers.Contains(group[2]);
    }
    public override void OnUpdate()
    {
        if (isDanger && vignette!=null)
        {
            // Intensity follows a sine over cycleDuration, mapped into minIntensity to
            // maxIntensity: it is 0.125 at 0 s, peaks at 0.20 at 0.75 s and bottoms at 0.05 at
            // 2.25 s.
            timer += Time.deltaTime; // 累积时间

            // 计算亮度的正弦波变化
            float intensityValue = minIntensity + (Mathf.Sin(timer * Mathf.PI * 2 / cycleDuration) + 1.0f) * 0.5f * (maxIntensity - minIntensity);
            
            // 设置 VignetteIntensity 的值
            vignette.intensity.value = intensityValue;
            // After 2.5 seconds, less than one 3-second cycle, the pulse ends and the timer is
            // zeroed for the next miss.
            if (timer>=2.5f)
            {
                timer = 0;
                vignette.active = false;
                isDanger = false;
            }
        }
    }
}
