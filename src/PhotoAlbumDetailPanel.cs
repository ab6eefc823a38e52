using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using SUIFW;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
/// <summary>
/// 照片墙详细界面
/// </summary>
public class PhotoAlbumDetailPanel : BaseUIForms
{
    /// <summary>
    /// 切换音效
    /// </summary>
    public AudioClip Switch;

    /// <summary>
    /// 返回
    /// </summary>
    public Button backBtn;
    /// <summary>
    /// 视频显示节点
    /// </summary>
    public DisplayUGUI displayUGUI;
    /// <summary>
    /// 视频播放界面
    /// </summary>
    public GameObject videoPanel;
    /// <summary>
    /// 视频信息观看界面
    /// </summary>
    public GameObject newAlbumItem;
    /// <summary>
    /// 播放按钮
    /// </summary>
    public GameObject playIcon;
    /// <summary>
    /// 暂停按钮
    /// </summary>
    public GameObject pauseIcon;
    /// <summary>
    /// 快进/后退时间
    /// </summary>
    public float adjustTime = 10;






    /// <summary>
    /// 视频条目容器
    /// </summary>
    public Transform itemContainer;
    /// <summary>
    /// 解锁视频数量文本
    /// </summary>
    public TMP_Text unlockCountText;
    /// <summary>
    /// 底部播放控制拦节点
    /// </summary>
    public Transform bottomPanel;
    /// <summary>
    /// 切换到图片墙
    /// </summary>
    public Button switchBtn;
    /// <summary>
    /// 重播按钮
    /// </summary>
    public Button replayBtn;
    /// <summary>
    /// 快进按钮
    /// </summary>
    public Button forwardBtn;
    /// <summary>
    /// 播放暂停按钮
    /// </summary>
    public Button playBtn;
    /// <summary>
    /// 快退按钮
    /// </summary>
    public Button stepBackBtn;
    /// <summary>
    /// 视频播放界面关闭按钮
    /// </summary>
    public Button closeVideoBtn;
    /// <summary>
    /// 视频播放进度条
    /// </summary>
    public Slider progressSlider;
    /// <summary>
    /// 音频调节按钮
    /// </summary>
    public Slider voiceCtrl;
    /// <summary>
    /// 底部版展示位置
    /// </summary>
    public Transform bottomShowPos;
    /// <summary>
    /// 底部版隐藏位置
    /// </summary>
    public Transform bottomHidePos;


    /// <summary>
    /// 是否正在拖拽进度条
    /// </summary>
    private bool isDraggingProgress = false;
    /// <summary>
    /// 鼠标上一帧位置
    /// </summary>
    private Vector3 lastMousePos;






    /// <summary>
    /// 注册事件监听并同步视频音量
    /// </summary>
    public void OnEnable()
    {
        // Listeners are registered on enable and removed on disable, so a hidden panel never
        // reacts to another panel's video requests or ready events.
        MessageCenter.AddMsgListener("AlbumPlayVideo", OnAlbumPlayVideo);
        MessageCenter.AddMsgListener("ReadyToPlayVideo", OnReadyToPlayVideo);
        if (MediaPlayerManager.Instance.MainMediaPlayer != null)
        {
            // Effective video volume is the slider value scaled by the master volume; with slider
            // 0.5 and master 0.8 the player runs at 0.4.
            MediaPlayerManager.Instance.MainMediaPlayer.Control.SetVolume(voiceCtrl.value * AudioManager.Instance.masterVolume);
        }
    }

    /// <summary>
    /// 移除事件监听并恢复视频音量
    /// </summary>
    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("AlbumPlayVideo", OnAlbumPlayVideo);
        MessageCenter.RemoveMsgListener("ReadyToPlayVideo", OnReadyToPlayVideo);
        if (MediaPlayerManager.Instance.MainMediaPlayer != null)
        {
            // Volume goes back to 1 on disable so other screens sharing the main player are not
            // left at this panel's slider level.
            MediaPlayerManager.Instance.MainMediaPlayer.Control.SetVolume(1);
        }
    }

    /// <summary>
    /// 显示底部控制版面
    /// </summary>
    private void ShowBottomPanel()
    {
        // Both show and hide tween only the Y position over half a second; moving the mouse again
        // starts a new tween toward the other target.
        bottomPanel.DOMoveY(bottomShowPos.position.y,0.5f);
    }

    /// <summary>
    /// 隐藏底部控制版面
    /// </summary>
    private void HideBottomPanel()
    {
        bottomPanel.DOMoveY(bottomHidePos.position.y, 0.5f);
    }

    /// <summary>
    /// 播放视频
    /// </summary>
    /// <param name="obj">视频路径</param>
    private void OnAlbumPlayVideo(object[] obj)
    {
        string videoPath = (string)obj[0];
        // The display node is passed along so the ready event can later be matched back to this
        // panel.
        MediaPlayerManager.Instance.PlayVideo(videoPath, displayUGUI, true, 0);
    }

    /// <summary>
    /// 视频可以播放
    /// </summary>
    /// <param name="kv"></param>
    private void OnReadyToPlayVideo(object[] kv)
    {
        DisplayUGUI key = (DisplayUGUI)kv[0];
        // Other panels may share the same player manager, so the panel only opens when the ready
        // event names this panel's own display node.
        if (displayUGUI == key)
        {
            videoPanel.SetActive(true);
            SetPlayIcon(true);
            // Background music stops while a clip plays and is restarted by the close button.
            AudioManager.Instance.StopBGM();
        }
    }

    /// <summary>
    /// 切换到图片墙界面
    /// </summary>
    private void OnSwitchClick()
    {
        UIManager.Instance.ShowUIForms(UIConst.PhotoAlbumPanel);
    }



    /// <summary>
    /// 初始化一些事件监听
    /// </summary>
    private void Awake()
    {
        // FirstPanel with Penetrate transparency, unlike the popup-style photo wall it switches
        // to.
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;

        backBtn.onClick.AddListener(OnBackClick);

        replayBtn.onClick.AddListener(OnReplayClick);
        forwardBtn.onClick.AddListener(OnForwardClick);
        playBtn.onClick.AddListener(OnStartOrPauseClick);
        stepBackBtn.onClick.AddListener(OnStepBackClick);
        closeVideoBtn.onClick.AddListener(OnCloseVideoClick);
        voiceCtrl.onValueChanged.AddListener(OnVoiceSliderChange);
        switchBtn.onClick.AddListener(OnSwitchClick);

    }

    /// <summary>
    /// 刷新解锁视频数据
    /// </summary>
    /// <param name="list"></param>
    public override void Display(params object[] list)
    {
        base.Display(list);
        // Reopening the gallery always starts on the list, never on a video left open.
        videoPanel.SetActive(false);
        int num = 0;
        int unlockCount = 0;
        int i = 0;
        foreach (var item in PhotoAlbumCfgMgr.Instance.Dict.Values)
        {
            // 确保不超过itemContainer中的子节点数量
            if (i >= itemContainer.childCount)
            {
                // The list is fixed-size in the scene; once config entries outnumber child slots
                // the rest are left out, and the count covers the shown entries.
                break; // 如果超出范围，停止填充
            }
            // 获取场景物体上的脚本
            NewAlbumItem script = itemContainer.GetChild(i++).GetComponent<NewAlbumItem>();
            // 刷新列表
            bool unLocked = DataManager.Instance.unlockPhotoAlbumList.Contains(item.ID);
            script.InitItem(item.ID, unLocked);
            // 设置为可见
            script.gameObject.SetActive(true);
            num++;
            if (unLocked)
            {
                ++unlockCount;
            }

        }
        // Shows unlocked over shown entries; with 3 of 8 unlocked it reads "3/8".
        unlockCountText.text = string.Format("{0}/{1}",unlockCount,num);
        AudioManager.Instance.PlaySFX(Switch);
    }


    /// <summary>
    /// 拖拽进度条时处理
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!videoPanel.activeInHierarchy)
        {
            return;
        }
        // 计算鼠标移动偏移量
        float distExtents = (Input.mousePosition - lastMousePos).sqrMagnitude;
        GameObject result;
        // The bottom bar is only re-evaluated when the mouse moves, so a still cursor keeps the
        // bar where it was.
        if (distExtents > 0.5f)
        {
            if (MethodTools.CompareNameWithPointerOverUI("VideoMask", out result, UICompareType.Name))
            {
                ShowBottomPanel();
            }
            else
            {
                HideBottomPanel();
            }
        }
        if (Input.GetMouseButtonDown(0) && MethodTools.CompareNameWithPointerOverUI("ProgressSlider", out result, UICompareType.Name))
        {
            // Dragging starts only on a press over the object named "ProgressSlider"; the name
            // must match the scene object.
            isDraggingProgress = true;
        }
        if (!isDraggingProgress)
        {
            // While not dragging, the slider follows playback; while dragging, it is left alone so
            // the user's drag is not overwritten each frame.
            progressSlider.value = MediaPlayerManager.Instance.curVideoProcess;
        }
        if (isDraggingProgress && Input.GetMouseButtonUp(0))
        {
            isDraggingProgress = false;
            // Seek happens once on release rather than continuously while dragging.
            MediaPlayerManager.Instance.SetProgress(progressSlider.value);
        }
        lastMousePos = Input.mousePosition;
    }


    #region 点击函数
    /// <summary>
    /// 返回上个界面
    /// </summary>
    private void OnBackClick()
    {
        UIManager.Instance.ShowUIForms(UIConst.LoginPanel);
    }


    /// <summary>
    /// 重新播放
    /// </summary>
    private void OnReplayClick()
    {
        MediaPlayerManager.Instance.ReplayVideo();
    }

    /// <summary>
    /// 快进
    /// </summary>
    private void OnForwardClick()
    {
        // Seek steps use GameConst.VideoAdjustTime; the adjustTime field on this panel is not read
        // here.
        MediaPlayerManager.Instance.ForwardVideo(GameConst.VideoAdjustTime);
    }
    /// <summary>
    /// 快退
    /// </summary>
    private void OnStepBackClick()
    {
        MediaPlayerManager.Instance.StepBackVideo(GameConst.VideoAdjustTime);
    }

    /// <summary>
    /// 关闭视频播放界面
    /// </summary>
    private void OnCloseVideoClick()
    {
        MediaPlayerManager.Instance.PauseVideo();
        videoPanel.SetActive(false);
        AudioManager.Instance.PlayBGM();
    }

    /// <summary>
    /// 开始视频播放
    /// </summary>
    private void OnStartOrPauseClick()
    {
        // The icon state follows the player's own playing state at click time rather than a flag
        // kept by the panel.
        if (!MediaPlayerManager.Instance.MainMediaPlayer.Control.IsPlaying())
        {
            MediaPlayerManager.Instance.StartVideo();
            SetPlayIcon(true);
        }
        else
        {
            MediaPlayerManager.Instance.PauseVideo();
            SetPlayIcon(false);
        }
    }

    /// <summary>
    /// 设置播放暂停icon
    /// </summary>
    /// <param name="isPlay"></param>
    private void SetPlayIcon(bool isPlay)
    {
        // The play icon shows while paused and the pause icon while playing, so passing true means
        // the video is running.
        playIcon.SetActive(!isPlay);
        pauseIcon.SetActive(isPlay);
    }

    /// <summary>
    /// 视频音量大小改变事件
    /// </summary>
    /// <param name="value"></param>
    private void OnVoiceSliderChange(float value)
    {
        MediaPlayerManager.Instance.MainMediaPlayer.Control.SetVolume(value * AudioManager.Instance.masterVolume);
    }
    #endregion
}
