/*
 * Shows a character archive page with an embedded video player. Display takes an archive id and
 * turns unlock or lock objects on for each flag in that id's saved archive entry. It then loads
 * the config, binds localized texts at fixed offsets from the config's LanguageId, loads the
 * sprites, gives each list item a video path, and selects the first item. Items call back with
 * their id to choose the main text. Their play buttons raise "AlbumPlayVideo", which this panel
 * handles only while enabled, and the player's "ReadyToPlayVideo" opens the video panel only when
 * it names this panel's display. OnUpdate slides the bottom controls and syncs the progress
 * slider.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using RenderHeads.Media.AVProVideo;
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

public class ArchivesCharacterPanel : SUIFW.BaseUIForms
{
    public Button backBtn;

    public TMP_Text nameText;
    public TMP_Text bloodText;
    public TMP_Text constellationText;
    public TMP_Text mbtiText;
    public TMP_Text relationshipText;

    public TMP_Text title1;
    public TMP_Text title2;
    public TMP_Text title3;
    public TMP_Text title4;
    public TMP_Text title5;
    public TMP_Text title6;


    public TMP_Text mainTxt;

    public Image mainImg;
    public Image NAME;
    public Image TextBg;
    public Image img1;
    public Image img2;
    public Image img3;
    public Image img4;
    public Image img5;
    public Image img6;
    public Image imgNum;
    public List<GameObject> unlockObjs = new List<GameObject>();
    public List<GameObject> lockObjs = new List<GameObject>();
    public CharacterArchiveCfg cfg;
    /// <summary>
    /// Filled in Awake from the panel's children. GetComponentsInChildren skips inactive children
    /// by default, so hidden items are left out.
    /// </summary>
    public ArchiveCharacerItem[] allItem;

    [Header("视频播放")]
    public DisplayUGUI displayUGUI;
    public GameObject videoPanel;
    //播放暂停按钮
    public GameObject playIcon;
    public GameObject pauseIcon;

    public Button replayBtn;
    public Button forwardBtn;
    public Button playBtn;
    public Button stepBackBtn;
    public Button closeVideoBtn;
    public Slider progressSlider;
    public Slider voiceCtrl;

    //底部节目
    public Transform bottomPanel;
    /// <summary>
    /// Mouse position from the previous active update. It is used to detect movement.
    /// </summary>
    private Vector3 lastMousePos;

    public Transform bottomShowPos;
    public Transform bottomHidePos;

    //初始名字大小
    public RectTransform initialNameSize;
    //是否正在拖动进度条
    private bool isDraggingProgress;

    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Translucence;
        backBtn.onClick.AddListener(OnClickBackBtn);
        // Collected here and not in Start so the array exists before the first Display call.
        allItem = GetComponentsInChildren<ArchiveCharacerItem>();

        replayBtn.onClick.AddListener(OnReplayClick);
        forwardBtn.onClick.AddListener(OnForwardClick);
        playBtn.onClick.AddListener(OnStartOrPauseClick);
        stepBackBtn.onClick.AddListener(OnStepBackClick);
        closeVideoBtn.onClick.AddListener(OnCloseVideoClick);

        voiceCtrl.onValueChanged.AddListener(OnVoiceSliderChange);
    }



    public void OnEnable()
    {
        // The listeners are added here and removed in OnDisable as a pair, so video messages only
        // reach this panel while it is enabled.
        MessageCenter.AddMsgListener("AlbumPlayVideo", OnAlbumPlayVideo);
        MessageCenter.AddMsgListener("ReadyToPlayVideo", OnReadyToPlayVideo);
        if (MediaPlayerManager.Instance.MainMediaPlayer != null)
            MediaPlayerManager.Instance.MainMediaPlayer.Control.SetVolume(voiceCtrl.value * AudioManager.Instance.masterVolume);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("AlbumPlayVideo", OnAlbumPlayVideo);
        MessageCenter.RemoveMsgListener("ReadyToPlayVideo", OnReadyToPlayVideo);
        if (MediaPlayerManager.Instance.MainMediaPlayer != null)
            MediaPlayerManager.Instance.MainMediaPlayer.Control.SetVolume(1);
    }
    public override void Display(params object[] list)
    {
        base.Display(list);
        int id = (int)list[0];

        // Each element is an unlock flag for one archive entry. Its length must not exceed the
        // counts of unlockObjs and lockObjs.
        var list2 = DataManager.Instance.archivesInfoList[id];
        print(list2.Length);
        for (int i = 0; i < list2.Length; i++)
        {
            unlockObjs[i].SetActive(list2[i]);
            lockObjs[i].SetActive(!list2[i]);
        }
        ReadArchiveInfo(id);
    }

    private void ReadArchiveInfo(int id)
    {
        foreach (var item in allItem)
        {
            item.isSelected = false;
        }

        // The number badge is hidden and the main text cleared before the config lookup. A missing
        // config therefore leaves a blank page with nothing selected.
        imgNum.transform.parent.gameObject.SetActive(false);
        cfg = CharacterArchiveCfgMgr.Instance.GetDataByID(id);

        mainTxt.text = "";

        if (cfg == null) return;

        // Text IDs are offsets from LanguageId: name +0, blood +1, constellation +2, MBTI +3,
        // relationship +4, and titles at +5, +7, +9, +11, +13 and +15. Example: LanguageId 3001
        // gives title1 3006 and title6 3016.
        LocalizationMgr.AddTextNotfication(nameText.gameObject, cfg.LanguageId);
        LocalizationMgr.AddTextNotfication(bloodText.gameObject, cfg.LanguageId + 1);
        LocalizationMgr.AddTextNotfication(constellationText.gameObject, cfg.LanguageId + 2);
        LocalizationMgr.AddTextNotfication(mbtiText.gameObject, cfg.LanguageId + 3);
        print("名字ID" + cfg.LanguageId);
        // For the four listed LanguageIds, the relationship line switches to text 5420 once the
        // paired video is finished. Otherwise it uses the +4 offset.
        if (cfg.LanguageId == 3001 && MonoSingleton<GlobalManager>.Instance.videoManager.GetIsFinish(600321)
        || cfg.LanguageId == 3018 && MonoSingleton<GlobalManager>.Instance.videoManager.GetIsFinish(600221)
        || cfg.LanguageId == 3035 && MonoSingleton<GlobalManager>.Instance.videoManager.GetIsFinish(600721)
        || cfg.LanguageId == 3052 && MonoSingleton<GlobalManager>.Instance.videoManager.GetIsFinish(600521))
        {
            LocalizationMgr.AddTextNotfication(relationshipText.gameObject, 5420);
        }
        else
        {
            LocalizationMgr.AddTextNotfication(relationshipText.gameObject, cfg.LanguageId + 4);
        }
        LocalizationMgr.AddTextNotfication(title1.gameObject, cfg.LanguageId + 5);
        LocalizationMgr.AddTextNotfication(title2.gameObject, cfg.LanguageId + 7);
        LocalizationMgr.AddTextNotfication(title3.gameObject, cfg.LanguageId + 9);
        LocalizationMgr.AddTextNotfication(title4.gameObject, cfg.LanguageId + 11);
        LocalizationMgr.AddTextNotfication(title5.gameObject, cfg.LanguageId + 13);
        LocalizationMgr.AddTextNotfication(title6.gameObject, cfg.LanguageId + 15);
        mainImg.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.MainImage);
        NAME.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.NameImage);
        TextBg.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.TextBg);
        img1.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.Image1);
        img2.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.Image2);
        img3.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.Image3);
        img4.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.Image4);
        img5.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.Image5);
        img6.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.Image6);
        // cfg.videoPaths needs at least as many entries as there are items.
        for (int i = 0; i < allItem.Length; i++)
        {
            allItem[i].videoPath = cfg.videoPaths[i];
        }
        // This selects the first item, which also fills the main text and badge through
        // OnCharacterBtnClick. If that item's lock object is active, the click is ignored and the
        // main text stays empty.
        allItem[0].OnBtnClick();
    }

    private void OnClickBackBtn()
    {
        UIManager.Instance.CloseOrReturnUIForms("ArchivesCharacterPanel");
    }

    public void OnCharacterBtnClick(int id, Sprite numSprite)
    {
        // The main text ID is LanguageId plus the clicked item's id, so item ids act as offsets
        // into this character's text block.
        LocalizationMgr.AddTextNotfication(mainTxt.gameObject, cfg.LanguageId + id);
        imgNum.transform.parent.gameObject.SetActive(true);

        imgNum.sprite = numSprite;
    }

    private void OnAlbumPlayVideo(Object[] obj)
    {
        // The message carries the video path as its first element.
        string path = (string)obj[0];
        MediaPlayerManager.Instance.PlayVideo(path, displayUGUI, true, 0, MediaPlayerShowType.Fixed, TransitionType.None, 0.01f);

    }

    private void OnReadyToPlayVideo(Object[] kv)
    {
        DisplayUGUI ui = (DisplayUGUI)kv[0];
        // Several displays may share the player, so only a ready event for this panel's own
        // display opens the video panel and stops the background music.
        if (displayUGUI == ui)
        {
            videoPanel.SetActive(true);
            SetPlayIcon(true);
            AudioManager.Instance.StopBGM();
        }
    }

    private void OnSwitchClick()
    {
        UIManager.Instance.ShowUIForms(UIConst.PhotoAlbumPanel);
    }

    private void OnBackClick()
    {
    }

    private void OnReplayClick()
    {
        MediaPlayerManager.Instance.ReplayVideo();
    }

    private void OnForwardClick()
    {
        MediaPlayerManager.Instance.ForwardVideo(GameConst.VideoAdjustTime);
    }

    private void OnStepBackClick()
    {
        MediaPlayerManager.Instance.StepBackVideo(GameConst.VideoAdjustTime);
    }

    private void OnCloseVideoClick()
    {
        // Closing pauses and does not stop the video, then brings back the background music that
        // the ready event stopped.
        MediaPlayerManager.Instance.PauseVideo();
        videoPanel.SetActive(false);
        AudioManager.Instance.PlayBGM();
    }

    private void OnStartOrPauseClick()
    {
        // The action is chosen from the player's real state, not from the icons. The icons follow
        // the action afterwards.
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

    private void SetPlayIcon(bool isPlay)
    {
        // The play icon shows while paused and the pause icon while playing.
        playIcon.SetActive(!isPlay);
        pauseIcon.SetActive(isPlay);
    }

    private void OnVoiceSliderChange(float value)
    {
        MediaPlayerManager.Instance.MainMediaPlayer.Control.SetVolume(value * AudioManager.Instance.masterVolume);
    }

    private void ShowBottomPanel()
    {
        bottomPanel.DOMoveY(bottomShowPos.position.y, 0.5f);
    }

    private void HideBottomPanel()
    {
        bottomPanel.DOMoveY(bottomHidePos.position.y, 0.5f);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // When the video panel is hidden, the method returns before lastMousePos is updated. The
        // first frame after showing it therefore compares against an older position.
        if (!videoPanel.activeInHierarchy) return;

        float delta = (Input.mousePosition - lastMousePos).sqrMagnitude;

        GameObject target = null;

        // A squared move above 0.5 is a move of about 0.71 pixels or more. Show or hide is only
        // decided when the mouse moves, so a still mouse leaves the bar where it is.
        if (delta > 0.5f)
        {
            if (MethodTools.CompareNameWithPointerOverUI("VideoMask", out target, UICompareType.Name))
            {
                ShowBottomPanel();
            }
            else
            {
                HideBottomPanel();
            }
        }
        // A press on the progress slider starts a drag. Until release, playback progress no longer
        // overwrites the slider, so the user's drag is not undone each frame.
        if (Input.GetMouseButtonDown(0) && MethodTools.CompareNameWithPointerOverUI("ProgressSlider", out target, UICompareType.Name))
        {
            isDraggingProgress = true;
        }
        if (!isDraggingProgress)
        {
            progressSlider.value = MediaPlayerManager.Instance.curVideoProcess;
        }
        //释放进度条
        if (isDraggingProgress && Input.GetMouseButtonUp(0))
        {
            isDraggingProgress = false;
            // Seeking happens only on release, using the slider's final value.
            MediaPlayerManager.Instance.SetProgress(progressSlider.value);
        }
        lastMousePos = Input.mousePosition;
    }
}
