/*
 * Binds the sound settings controls to AudioManager. Sliders use a 0–10 scale, and values are
 * divided by 10 before being passed as volumes. The toggle list selects the male voice option by
 * index. Start attaches every listener, then loads the current AudioManager values into the
 * controls; the voice language dropdown only logs the chosen option.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.EventSystems;
using SUIFW;

/// <summary>
/// 声音设置面板逻辑脚本
/// </summary>
public class SoundSettingPanel : BaseUIForms {
    /// <summary>
    /// 设置内容
    /// </summary>
    #region 设置内容

    #region 声音设置
    [Header("主音量")]
    [SerializeField] Slider masterVolumeSlider;

    [Header("音乐音量")]
    [SerializeField] Slider musicVolumeSlider;

    [Header("音效音量")]
    [SerializeField] Slider soundEffectVolumeSlider;

    [Header("角色配音语言")]
    [SerializeField] TMP_Dropdown voiceLanguageDropdown;

    [Header("男主角声音")]
    [SerializeField] List<Toggle> maleVoiceToggle;


    #endregion
    #endregion

    private void Start() {
        //添加监听事件
        masterVolumeSlider.onValueChanged.AddListener(OnMainVoiceChanged);
        musicVolumeSlider.onValueChanged.AddListener(OnMusicVolumnChanged);
        soundEffectVolumeSlider.onValueChanged.AddListener(OnSoundEffectVolumnChanged);

        voiceLanguageDropdown.onValueChanged.AddListener(OnVoiceLanguageChanged);

        for (int i = 0; i < maleVoiceToggle.Count; i++) {
            // The for-loop variable is shared across iterations, so each lambda captures its own
            // copy to report the right toggle index.
            int index = i; 
            maleVoiceToggle[index].onValueChanged.AddListener((isOn) => { OnMaleVoiceChanged(index, isOn); }); // 使用捕获变量
        }

        //属性校正
        masterVolumeSlider.value = AudioManager.Instance.masterVolume * 10;
        musicVolumeSlider.value = AudioManager.Instance.bgmVolume * 10;
        soundEffectVolumeSlider.value = AudioManager.Instance.sfxVolume * 10;

        // manVoiceOpenstate is used directly as a list index, so it must lie within the toggle
        // list's range.
        maleVoiceToggle[AudioManager.Instance.manVoiceOpenstate].isOn = true; 
    }

    /// <summary>
    /// 声音监听事件
    /// </summary>
    /// <param name="val"></param>
    #region 声音监听事件
    public void OnMainVoiceChanged(float val) {
        Debug.LogFormat("主音量:{0}", val);
        // Dividing by 10 converts the slider value back to the volume scale that AudioManager
        // stores.
        AudioManager.Instance.SetMasterVolume(val / 10);
    }
    public void OnMusicVolumnChanged(float val) {
        Debug.LogFormat("音乐音量:{0}", val);
        AudioManager.Instance.SetBGMVolume(val / 10);
    }
    public void OnSoundEffectVolumnChanged(float val) {
        AudioManager.Instance.SetSFXVolume(val / 10);
        Debug.LogFormat("音效音量:{0}", val);
    }

    public void OnVoiceLanguageChanged(int option) {
        // Only options 0 and 1 are matched, and both only log.
        switch (option) {
            case 0:
                Debug.Log("中文");
                break;
            case 1:
                Debug.Log("日文");
                break;
        }
    }

    public void OnMaleVoiceChanged(int option, bool isOn) {
        // Turning a toggle off is ignored; only the toggle switched on sets the state.
        if (isOn) {
            AudioManager.Instance.SetManVoiceState(option);
        }
    }
    #endregion
}
