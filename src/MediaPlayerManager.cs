/*
 * Drives video playback on a pool of AVPro MediaPlayer objects, pairing each player with a
 * DisplayUGUI area and keeping audio, subtitles and area visibility in step with it. PlayVideo
 * picks a player (rotating through the pool for Fixed areas, otherwise the single lazily made
 * NormalMediaPlayer), records the area in uguiToInfo, resolves the file path from the GlobalConfig
 * flags and opens the media without autoplay. The player's FirstFrameReady event then starts
 * playback, seeks AudioManager to the video time and shows the area, hiding other Fixed areas at
 * once or by fade. Every player event is rebroadcast as "MediaPlayerEvent", and the manager
 * listens to its own "DisplayUIShow"/"DisplayUIHide" messages to keep activeUGUI and the
 * area-to-player links current. Update computes progress, sends a one-shot near-end message and
 * performs the section loop by seeking back before the end.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using SUIFW;
using UnityEngine.AddressableAssets;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MediaPlayerManager : MonoBehaviour
{
    private static MediaPlayerManager _Instance;
    /// <summary>
    /// Also registered in mediaToUGUI when created, so the event handler can look it up like a pool
    /// player.
    /// </summary>
    private MediaPlayer normalMediaPlayer;                               //播放频章视频的时候使用

    /// <summary>
    /// Set in Update as current time divided by totalVideoDuration; it keeps its last value while
    /// the duration is 0.
    /// </summary>
    public float curVideoProcess;   //当前进度条的比例
    public MediaPlayer MainMediaPlayer;     //主要的MediaPlayer
    private List<MediaPlayer> mediaPlayerList = new List<MediaPlayer>();    //所有的MediaPlayer
    /// <summary>
    /// Each player is entered with a null area when created and PlayVideo fills it in;
    /// OnMediaPlayerEvent indexes this with the event's sender, so every player that raises events
    /// must be a key.
    /// </summary>
    private Dictionary<MediaPlayer, DisplayUGUI> mediaToUGUI = new Dictionary<MediaPlayer, DisplayUGUI>();      //对应的ugui
    private Dictionary<DisplayUGUI, UiInfo> uguiToInfo = new Dictionary<DisplayUGUI, UiInfo>();                 //显示区域信息
    public List<DisplayUGUI> activeUGUI = new List<DisplayUGUI>();                  //当前显示的区域
    /// <summary>
    /// Next pool slot for a Fixed clip, wrapping around; with 3 players successive calls use slots
    /// 0, 1, 2, 0.
    /// </summary>
    public int index;                       //轮询到的MediaPlayer
    /// <summary>
    /// 0 means no clip is shown yet; Update skips progress and the near-end check while it is 0,
    /// and ShowDisplayUGUI sets it on the first frame.
    /// </summary>
    private float totalVideoDuration;                                               //当前视频的总时长
    /// <summary>
    /// Only this getter assigns _Instance: the first access creates a new GameObject with the
    /// component and marks it DontDestroyOnLoad so it survives scene loads.
    /// </summary>
    public static MediaPlayerManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameObject("MediaPlayerManager").AddComponent<MediaPlayerManager>();
                DontDestroyOnLoad(_Instance.gameObject);
            }
            return _Instance;

        }
    }
    /// <summary>
    /// Keeps "LessThanAsecond" to one send per clip; the TotalVideoDuration setter clears it when
    /// the duration is set to 0.
    /// </summary>
    private bool isCheckLastSecond = false;
    /// <summary>
    /// True for loopType 2, where Update's seek-back loop is used instead of the player's own Loop.
    /// </summary>
    public bool isLooping = false;
    /// <summary>
    /// This class only sets it, to true, when a first frame is ready.
    /// </summary>
    public bool isCanLoop = false;
    public bool isEnding = false;
    /// <summary>
    /// Invoked from FinishedPlaying only while isEnding is set; isEnding is cleared before the
    /// call, so each arming gives at most one invocation.
    /// </summary>
    public Action endCb;
    /// <summary>
    /// 主要的视频播放器初始化
    /// </summary>
    public void Init(int mediaCnt)
    {
        // mediaCnt must be at least 1 before a Fixed PlayVideo, because PlayVideo takes the pool
        // index modulo the pool size.
        for (int i = 0; i < mediaCnt; i++)
        {
            var mediaObj = new GameObject($"MediaPlayer{i}");
            mediaObj.transform.SetParent(transform);
            MediaPlayer player = mediaObj.GetOrAddComponent<MediaPlayer>();
            // Players never auto open or start; playback begins in OnMediaPlayerEvent once the
            // first frame is ready.
            player.Events.AddListener(OnMediaPlayerEvent);
            player.AutoOpen = false;
            player.AutoStart = false;
            player.PlatformOptionsWindows.useHardwareDecoding = true;
            mediaPlayerList.Add(player);
            // Players stay inactive until PlayVideo picks them.
            mediaObj.SetActive(false);
            mediaToUGUI.Add(player, null);
        }
        index = 0;
        // Reading the property creates the extra player now instead of on the first non-Fixed
        // clip.
        var mp = NormalMediaPlayer;
        // These messages are sent by this class itself from ShowDisplayUGUI and
        // PlayOutUGUIAnimator.
        MessageCenter.AddMsgListener("DisplayUIHide", OnHideDisplayUI);
        MessageCenter.AddMsgListener("DisplayUIShow", OnShowDisplayUI);
    }

    /// <summary>
    /// Used for every non-Fixed clip, so such clips share one player; it is not in mediaPlayerList,
    /// which is why SetVolume sets it separately.
    /// </summary>
    public MediaPlayer NormalMediaPlayer
    {
        get
        {
            if (normalMediaPlayer == null)
            {
                var mediaObj = new GameObject("NormalMediaPlayer");
                mediaObj.transform.SetParent(transform);
                MediaPlayer player = mediaObj.GetOrAddComponent<MediaPlayer>();
                player.Events.AddListener(OnMediaPlayerEvent);
                player.AutoOpen = false;
                player.AutoStart = false;
                player.PlatformOptionsWindows.useHardwareDecoding = true;
                mediaToUGUI.Add(player, null);
                normalMediaPlayer = player;
                mediaObj.SetActive(false);
            }
            return normalMediaPlayer;
        }
    }

    public float TotalVideoDuration
    {
        get { return totalVideoDuration; }
        // ShowDisplayUGUI writes the field directly, so only this setter, used with 0, re-arms the
        // near-end message.
        set
        {
            totalVideoDuration = value;
            if (totalVideoDuration == 0f)
            {
                isCheckLastSecond = false;
            }
        }
    }

    /// <summary>
    /// 播放视频
    /// </summary>
    /// <param name="path">视频名</param>
    /// <param name="uGUI">开启显示的区域</param>
    /// <param name="isLoop">循环</param>
    /// <param name="loopType">是否单节循环</param>
    /// <param name="showType">是否在共享组件上显示</param>
    /// <param name="transType">共享组件中显示的动效</param>
    public void PlayVideo(string path, DisplayUGUI uGUI, bool isLoop = true, int loopType = 0, MediaPlayerShowType showType = MediaPlayerShowType.Fixed, TransitionType transType = TransitionType.None, float _secondsBeforeEndForTip = .01f)
    {
        // Kept so UpdateSubtitles can reload subtitles for the current clip.
        _videoPath = path;
        //先不显示和赋值
        TotalVideoDuration = 0;
        secondsBeforeEndForTip = _secondsBeforeEndForTip;
        // The area stays hidden until FirstFrameReady shows it through ShowDisplayUGUI.
        uGUI.gameObject.SetActive(false);
        // A fade-out still running on this area would deactivate it in its OnComplete after the
        // new clip had shown it.
        if (fadeTweens.TryGetValue(uGUI, out Tween fadeTween))
            fadeTween.Kill();
        // When the previous main area is a different sibling under the same parent, the new area
        // moves to first sibling; UGUI draws earlier siblings first, so the outgoing area stays on
        // top while it hides or fades.
        if (MainMediaPlayer != null && mediaToUGUI[MainMediaPlayer] != uGUI && mediaToUGUI[MainMediaPlayer].transform.parent == uGUI.transform.parent)
        {
            uGUI.transform.SetAsFirstSibling();
        }
        if (showType.Equals(MediaPlayerShowType.Fixed))
        {
            MainMediaPlayer = mediaPlayerList[index];
            index = (index + 1) % mediaPlayerList.Count;
        }
        else
        {
            MainMediaPlayer = NormalMediaPlayer;
        }
        MainMediaPlayer.gameObject.SetActive(true);

        // Example: isLoop true with loopType 2 gives isLooping true and player Loop false; with
        // loopType 0 the player loops by itself.
        isLooping = loopType == 2;
        MainMediaPlayer.Loop = !isLooping && isLoop;
        // Lets Update's seek-back fire again for the new clip.
        pendingLoop = false;

        uGUI.CurrentMediaPlayer = MainMediaPlayer;
        mediaToUGUI[MainMediaPlayer] = uGUI;
        // OnMediaPlayerEvent reads this entry for the player's area, so it must exist before any
        // event from the opened media arrives.
        if (uguiToInfo.ContainsKey(uGUI))
        {
            uguiToInfo[uGUI].ShowType = showType;
            uguiToInfo[uGUI].Player = MainMediaPlayer;
            uguiToInfo[uGUI].TransType = transType;
        }
        else
        {
            UiInfo uInfo = new UiInfo();
            uInfo.ShowType = showType;
            uInfo.Player = MainMediaPlayer;
            uInfo.TransType = transType;
            uguiToInfo.Add(uGUI, uInfo);
        }
        string realPath;
        // Encrypted files use the encrypted path format passed through RemovePrefix; obscured
        // files map the name first and then use the same format; otherwise the plain video path is
        // used.
        if (GlobalConfig.Instance.isPlayEncryptVideo)
        {
            realPath = string.Format(GameConst.EncryptVideo_ResPath, path);
            realPath = VideoModifier.RemovePrefix(realPath, path);
        }
        else if (GlobalConfig.Instance.isPlayObscureVideo)
        {
            realPath = VideoModifier.GetObscureFilename(path);
            realPath = string.Format(GameConst.EncryptVideo_ResPath, realPath);
        }
        else
        {
            realPath = string.Format(GameConst.Video_ResPath, path);
        }
        // Encrypted files are opened as absolute paths, the rest relative to StreamingAssets; the
        // false argument keeps the player from starting on its own.
        if (GlobalConfig.Instance.isPlayEncryptVideo)
        {
            try
            {
                MainMediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, realPath, false);
            }
            catch (Exception e)
            {
                // The rethrown exception carries only the original message text with a prefix.
                throw new Exception("PlayVideoFail============ = " + e.Message);
            }
        }
        else
        {
            MainMediaPlayer.OpenMedia(MediaPathType.RelativeToStreamingAssetsFolder, realPath, false);
        }
        EnableSubtitles(path);
    }

    /// <summary>
    /// 视频状态的回调
    /// </summary>
    /// <param name="mp"></param>
    /// <param name="et"></param>
    /// <param name="errorCode"></param>
    private void OnMediaPlayerEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        // Both lookups assume the sender was bound to an area by PlayVideo.
        DisplayUGUI curPlayUGUI = mediaToUGUI[mp];
        UiInfo curPlayUIInfo = uguiToInfo[curPlayUGUI];
        // QTEManager reads the event type from the first argument of this message.
        MessageCenter.SendMessage("MediaPlayerEvent", et, curPlayUGUI);
        switch (et)
        {
            case MediaPlayerEvent.EventType.FirstFrameReady:
                isCanLoop = true;
                
                MessageCenter.SendMessage("ReadyToPlayVideo", curPlayUGUI);
                //通知关掉loading
                float startTime = (float)MainMediaPlayer.Control.GetCurrentTime();
                // While the loading panel is shown the audio is only positioned and the video is
                // not started.
                if (UIManager.Instance.GetUIForms(UIConst.LoadingPanel) != null && UIManager.Instance.GetUIForms(UIConst.LoadingPanel).isShow)
                {
                    AudioManager.Instance.JustSeek(startTime);
                }
                else
                {
                    StartVideo();
                    AudioManager.Instance.Seek(startTime);
                }
                ShowDisplayUGUI(curPlayUIInfo.TransType, curPlayUGUI, curPlayUIInfo.ShowType);
                break;
            case MediaPlayerEvent.EventType.StartedSeeking:
                // Video background music is stopped both when seeking starts and on pause, and
                // restarted from the video time on unpause or finished seek.
                AudioManager.Instance.StopVideoBGM();
                break;
            case MediaPlayerEvent.EventType.Paused:
                AudioManager.Instance.StopVideoBGM();
                break;
            case MediaPlayerEvent.EventType.Unpaused:
                float time = (float)MainMediaPlayer.Control.GetCurrentTime();
                AudioManager.Instance.Seek(time);
                break;
            case MediaPlayerEvent.EventType.FinishedSeeking://视频跳转完成(正常播放和跳转)
                // Completes Update's seek-back, letting the section loop fire again on the next
                // pass near the end.
                pendingLoop = false;
                float curPosTime = (float)MainMediaPlayer.Control.GetCurrentTime();
                var totalDt = MainMediaPlayer.Info.GetDuration();
                // Audio resumes only if the video is playing; otherwise it is just positioned.
                if (MainMediaPlayer.Control.IsPlaying())
                {
                    AudioManager.Instance.Seek(curPosTime);
                }
                else
                {
                    AudioManager.Instance.JustSeek(curPosTime);
                }
                break;
            case MediaPlayerEvent.EventType.FinishedPlaying:
                print("正在结束");
                print(MainMediaPlayer.Control.GetCurrentTime());
                // Only an armed isEnding and a time past 1 second lead to endCb; other finishes
                // only print.
                if(isEnding  && this.MainMediaPlayer.Control.GetCurrentTime()>1)
                {
                    isEnding = false;
                    if (endCb != null)
                    {
                        endCb.Invoke();
                    }
                }
                break;
        }
    }

    //显示视频
    private void ShowDisplayUGUI(TransitionType transType, DisplayUGUI ui, MediaPlayerShowType showType)
    {
        // Written to the field directly, so isCheckLastSecond is left as PlayVideo's reset made
        // it.
        totalVideoDuration = (float)MainMediaPlayer.Info.GetDuration();
        ui.gameObject.SetActive(true);
        // OnShowDisplayUI listens for this and adds the area to activeUGUI.
        MessageCenter.SendMessage("DisplayUIShow", ui);
        // Restores full opacity after any earlier fade on this area.
        ui.color = Color.white;
        // Only a Fixed area pushes out other active Fixed areas; non-Fixed areas leave them shown.
        if (showType.Equals(MediaPlayerShowType.Fixed))
        {
            var outUGUI = GetNeedOutUGUI(ui);
            for (int i = 0; i < outUGUI.Count; i++)
            {
                // With no transition the others hide at once; any other type is stored on the
                // outgoing area as Fade and faded out.
                if (transType.Equals(TransitionType.None))
                {
                    PlayOutUGUIAnimator(TransitionType.None, outUGUI[i]);
                }
                else
                {
                    uguiToInfo[outUGUI[i]].TransType = TransitionType.Fade;
                    PlayOutUGUIAnimator(uguiToInfo[outUGUI[i]].TransType, outUGUI[i]);
                }
            }
        }
    }

    /// <summary>
    /// 字幕功能
    /// </summary>
    /// <param name="path"></param>
    private void EnableSubtitles(string path)
    {
        // Strips the extension, so "intro.mp4" becomes "intro" before it is formatted with the
        // language string into the subtitle path; this local index hides the field of the same
        // name.
        int index = path.LastIndexOf('.');
        string str = index != -1 ? path.Substring(0, index) : path;
        MediaPath sp = new MediaPath(string.Format(GameConst.Subtitle_ResPath, LocalizationMgr.Instance.GetLanguageStr(), str),MediaPathType.RelativeToStreamingAssetsFolder);
        // Disabling when nothing loads keeps the previous clip's subtitles from showing.
        if (sp.Path == "" || !MainMediaPlayer.EnableSubtitles(sp))
        {
            MainMediaPlayer.DisableSubtitles();
        }
    }

    //切换中英文字幕 预加载读取会提前又初始化，影响切换语言
    public void UpdateSubtitles()
    {
        // Nothing happens before the first PlayVideo.
        if (_videoPath != null)
            EnableSubtitles(_videoPath);
    }

    /// <summary>
    /// Overwritten by every PlayVideo from its last argument.
    /// </summary>
    private float secondsBeforeEndForTip=0.1f;
    public float startLoopTime=10f;
    [SerializeField]
    private float loopBackSeconds = 6f;

    [SerializeField]
    private float preLoopThreshold = 0.2f;

    /// <summary>
    /// Set when the seek-back is issued and cleared by FinishedSeeking or PlayVideo, so each pass
    /// near the end seeks only once.
    /// </summary>
    private bool pendingLoop;
    private void Update()
    {
        if (MainMediaPlayer == null || MainMediaPlayer.Control == null) 
            return;
        //当前进度条的比例
        float curPos = (float)MainMediaPlayer.Control.GetCurrentTime();
        if (totalVideoDuration != 0f)
        {
            curVideoProcess = curPos / totalVideoDuration;
            // (1 - progress) * duration equals the remaining time; with a 60 s clip and 0.01 s
            // window the message goes once when the time passes 59.99.
            if (!isCheckLastSecond && (1f - curVideoProcess) * totalVideoDuration < secondsBeforeEndForTip)
            {
                isCheckLastSecond = true;
                MessageCenter.SendMessage("LessThanAsecond");
            }
        }
        if (isLooping && MainMediaPlayer != null && MainMediaPlayer.Control != null)
        {
            double duration = MainMediaPlayer.Info.GetDuration();
            if (duration > 0)
            {
                double cur = MainMediaPlayer.Control.GetCurrentTime();
                // 提前触发条件：距离结尾的剩余时间 <= preLoopThreshold 且还没触发过
                if (!pendingLoop && (duration - cur) <= preLoopThreshold)
                {
                    pendingLoop = true;
                    // 直接设置到前 loopBackSeconds 秒的位置，实现“续播”效果
                    double target = Math.Max(0, duration - loopBackSeconds);
                    MainMediaPlayer.Control.Seek(target);
                    if (!MainMediaPlayer.Control.IsPlaying())
                        MainMediaPlayer.Control.Play();
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless encrypted playback is on; as an async void method its exceptions cannot
    /// be awaited or caught by the caller.
    /// </summary>
    public async void PreloadVideo(string path)
    {
        if (GlobalConfig.Instance.isPlayEncryptVideo)
        {
            await VideoModifier.RemovePrefixAsync(string.Format(GameConst.EncryptVideo_ResPath, path), path);
        }
    }

    //重播
    public void ReplayVideo()
    {
        MainMediaPlayer.Control.SeekToFrame(0, 0);
    }

    //前进
    public void ForwardVideo(float adjustTime)
    {
        // Clamped to the duration: at 58 of 60 with 5 seconds forward the seek goes to 60.
        double forwardTime = MainMediaPlayer.Control.GetCurrentTime() + adjustTime;
        forwardTime = forwardTime > MainMediaPlayer.Info.GetDuration() ? MainMediaPlayer.Info.GetDuration() : forwardTime;
        MainMediaPlayer.Control.SeekFast(forwardTime);
    }

    //后退
    public void StepBackVideo(float adjustTime)
    {
        // Clamped at 0, so stepping back 10 from 4 seeks to 0.
        double retreatTime = MainMediaPlayer.Control.GetCurrentTime() - adjustTime;
        retreatTime = retreatTime < 0 ? 0 : retreatTime;
        MainMediaPlayer.Control.SeekFast(retreatTime);
    }

    //跳转至视频结尾
    public void GotoVideoEnd()
    {
        // Lands at the start of the near-end window; before the first frame totalVideoDuration is
        // 0 and the target is negative.
        float endTime = totalVideoDuration - secondsBeforeEndForTip;
        MainMediaPlayer.Control.SeekFast(endTime);
    }

    //开始视频,前面统一开启
    public void StartVideo()
    {
        // Called from FirstFrameReady when the loading panel is not shown.
        MainMediaPlayer.Control.Play();
    }

    //暂停视频
    public void PauseVideo()
    {
        MainMediaPlayer.Control.Pause();
    }

    //跳转至指定位置
    public void SetProgress(float val)
    {
        // val is a fraction of the duration: 0.5 of a 120 s clip seeks to 60.
        double step = MainMediaPlayer.Info.GetDuration() * val;
        MainMediaPlayer.Control.Seek(step);
    }

    //快进
    public float SetPlayerBack(float speed)
    {
        // Returns the rate it was given.
        MainMediaPlayer.Control.SetPlaybackRate(speed);
        return speed;
    }

    /// <summary>
    /// 隐藏视频
    /// </summary>
    /// <param name="obj"></param>
    private void OnHideDisplayUI(object[] obj)
    {
        // Pauses and deactivates the player bound to the area and unbinds it; if it was the main
        // player the duration resets to 0, stopping progress and re-arming the near-end message,
        // though MainMediaPlayer itself stays assigned.
        DisplayUGUI ui = (DisplayUGUI)obj[0];
        if (uguiToInfo.ContainsKey(ui) && uguiToInfo[ui].Player != null)
        {
            if (uguiToInfo[ui].Player.Control != null)
                uguiToInfo[ui].Player.Control.Pause();
            uguiToInfo[ui].Player.gameObject.SetActive(false);
            if (uguiToInfo[ui].Player == MainMediaPlayer) { TotalVideoDuration = 0; }
            uguiToInfo[ui].Player = null;
        }
        if (activeUGUI.Contains(ui))
        {
            activeUGUI.Remove(ui);
        }
    }

    //显示视频
    private void OnShowDisplayUI(object[] obj)
    {
        DisplayUGUI ui = (DisplayUGUI)obj[0];
        // Keeps each area in activeUGUI at most once.
        if (!activeUGUI.Contains(ui))
        {
            activeUGUI.Add(ui);
        }
    }

    //音量大小
    public void SetVolume(float volume)
    {
        foreach (MediaPlayer item in mediaPlayerList)
        {
            item.AudioVolume = volume;
        }
        if (normalMediaPlayer != null)
        {
            normalMediaPlayer.AudioVolume = volume;
        }
    }

    //小游戏进入,暂停视频
    public void MiniGamePlayCheck()
    {
        if (MainMediaPlayer == null) return;
        // Video runs only while the mini game is playing and not globally paused; in every other
        // case it is paused.
        if (!MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying || MonoSingleton<GlobalManager>.Instance.miniGameManager.isPauseGameGlobal)
        {
            if (MainMediaPlayer.Control.IsPlaying())
                MainMediaPlayer.Control.Pause();
        }
        else
        {
            if (!MainMediaPlayer.Control.IsPlaying())
                MainMediaPlayer.Control.Play();
        }
    }

    //获取当前在播的视频
    public DisplayUGUI GetUGUIToMainPlayer()
    {
        // Returns the area PlayVideo last bound to the main player.
        return mediaToUGUI[MainMediaPlayer];
    }

    //获取不是leader的显示区域
    private List<DisplayUGUI> GetNeedOutUGUI(DisplayUGUI self)
    {
        List<DisplayUGUI> outUGUI = new List<DisplayUGUI>();
        for (int i = 0; i < activeUGUI.Count; i++)
        {
            // Areas without info, the new area itself and non-Fixed areas are left shown.
            if (uguiToInfo.ContainsKey(activeUGUI[i]) && activeUGUI[i] != self)
            {
                if (uguiToInfo[activeUGUI[i]].ShowType.Equals(MediaPlayerShowType.Fixed))
                {
                    outUGUI.Add(activeUGUI[i]);
                }
            }
        }
        return outUGUI;
    }

    //退出动画
    private void PlayOutUGUIAnimator(TransitionType type, DisplayUGUI outUGUI)
    {
        // Sent before hiding so OnHideDisplayUI pauses and unbinds the player and drops the area
        // from activeUGUI while a fade still runs.
        MessageCenter.SendMessage("DisplayUIHide", outUGUI);
        switch (type)
        {
            case TransitionType.None:
                outUGUI.gameObject.SetActive(false);
                break;
            case TransitionType.Fade:
                PlayFadeOut(outUGUI);
                break;
        }
    }

    //进入动画
    private void PlayInUGUIAnimator(TransitionType type, DisplayUGUI ugui)
    {
        // Activates the area first so a fade-in is visible; None only activates it.
        if (!ugui.gameObject.activeSelf) { ugui.gameObject.SetActive(true); }
        switch (type)
        {
            case TransitionType.None:
                break;
            case TransitionType.Fade:
                PlayFadeIn(ugui);
                break;
        }
    }

    /// <summary>
    /// One fade-out is tracked per area, so several areas fade out together; PlayVideo kills the
    /// fade of an area it takes for a new clip.
    /// </summary>
    Dictionary<DisplayUGUI, Tween> fadeTweens = new Dictionary<DisplayUGUI, Tween>();
    //渐隐效果
    private void PlayFadeOut(DisplayUGUI outUI)
    {
        float outAlpha = 1;
        // Alpha goes from 1 to 0 over 1 second, applied on each tween update; the area is
        // deactivated when the tween completes.
        fadeTweens[outUI] = DOTween.To(() => outAlpha, x => outAlpha = x, 0f, 1f).OnUpdate(() => OnFadeUpdate(outUI, outAlpha)).OnComplete(() => outUI.gameObject.SetActive(false));
    }

    //渐显效果
    private void PlayFadeIn(DisplayUGUI inUI)
    {
        float inAlpha = 0;
        // Not stored in fadeTweens, so PlayVideo does not stop it.
        DOTween.To(() => inAlpha, x => inAlpha = x, 1f, 1f).OnUpdate(() => OnFadeUpdate(inUI, inAlpha));
    }

    //动效更新的回调
    private void OnFadeUpdate(DisplayUGUI ui, float alpha)
    {
        // Keeps the white tint and changes only alpha.
        ui.color = new Color(1, 1, 1, alpha);
    }
    private string _videoPath;

    //区域信息
    public class UiInfo
    {
        public MediaPlayerShowType ShowType;    //显示类型
        public TransitionType TransType;        //动画
        public MediaPlayer Player;              //播放器
    }
}
