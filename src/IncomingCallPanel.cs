/*
 * Shows an incoming-call screen for one phone config. Show fills in the caller's name and cover,
 * stores a refuse callback and starts the ringtone one frame later. Accepting links the video
 * manager to the config's next clip and closes the phone view panel. Refusing runs the stored
 * callback and hides the panel. While the panel is enabled, a "PlayCallReminderAudio" message
 * restarts the ringtone, and disabling the panel stops the background music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Video;
using System;
using UnityEngine.Events;

public class IncomingCallPanel : MonoBehaviour
{
    /// <summary>
    /// 头像
    /// </summary>
    public Image cover;
    /// <summary>
    /// 名字
    /// </summary>
    public TMP_Text name;
    /// <summary>
    /// 接通按钮
    /// </summary>
    public Button acceptBtn;
    /// <summary>
    /// 拒绝按钮
    /// </summary>
    public Button refuseBtn;
    PhoneOtherCfg phoneOtherCfg;
    System.Action refuseCallback;
    private PhoneViewPanel _phoneViewPanel;

    /// <summary>
    /// Awake runs once per component, so each button gets its listener once even though Show reuses
    /// the panel many times.
    /// </summary>
    void Awake()
    {
        acceptBtn.onClick.AddListener(OnClickAcceptBtn);
        refuseBtn.onClick.AddListener(OnClickRefuseBtn);
    }

    void OnClickAcceptBtn()
    {
        // This reads the config stored by Show, so Show must have run before the button can be
        // used.
        MonoSingleton<GlobalManager>.Instance.videoManager.LinkNextPlayer(this.phoneOtherCfg.LinkId, this.phoneOtherCfg.Type);
        SUIFW.UIManager.Instance.CloseOrReturnUIForms(UIConst.PhoneViewPanel);
    }

    void OnClickRefuseBtn()
    {
        // The callback may be null; the ?. operator then skips it and the panel just hides.
        refuseCallback?.Invoke();
        Hide();
    }

    public void Show(PhoneViewPanel phoneViewPanel, PhoneOtherCfg cfg, System.Action callBack)
    {
        _phoneViewPanel = phoneViewPanel;
        refuseCallback = callBack;
        this.gameObject.SetActive(true);
        phoneOtherCfg = cfg;
        LocalizationMgr.AddTextNotfication(name.gameObject,CharacterCardCfgMgr.Instance.GetDataByID(phoneOtherCfg.CharacterCardID).NameLID);
        this.cover.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(phoneOtherCfg.Cover);
        // The panel was activated above before this call, which matters because StartCoroutine
        // needs an active object.
        StartCoroutine(DelayOneFrame());
    }
    IEnumerator DelayOneFrame()
    {
        //同一帧设置声音播放会失败
        yield return null;
        SUIFW.BaseUIForms loadUIs = SUIFW.UIManager.Instance.GetUIForms(UIConst.LoadingPanel);
        // The ringtone plays only when no loading panel exists or it is hidden, so it never sounds
        // over a loading screen.
        if (loadUIs==null||loadUIs.isShow==false)
        {
            AudioManager.Instance.PlayBGM(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip("AudioClip/Common/CallReminder.ogg"));
        }
    }
    public void OnEnable()
    {
        MessageCenter.AddMsgListener("PlayCallReminderAudio", OnPlayCallReminderAudio);
    }
    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("PlayCallReminderAudio", OnPlayCallReminderAudio);
        // Stopping the music here ends the ringtone however the panel goes away, by refusing or by
        // being closed.
        AudioManager.Instance.StopBGM();
    }
    private void OnPlayCallReminderAudio(object[] kv)
    {
        AudioManager.Instance.PlayBGM(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip("AudioClip/Common/CallReminder.ogg"));
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
