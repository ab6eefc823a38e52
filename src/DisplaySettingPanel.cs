/*
 * Shows and applies the display settings: display mode, resolution, language, subtitles and
 * brightness. Start copies the stored values from DataManager and the video manager into the
 * controls before attaching the listeners, so those first assignments run no handler, and then
 * fills the language dropdown. Display mode and resolution changes are written to DataManager at
 * once and then confirmed through a pop-up. Confirming records them as the last accepted values
 * and saves them; cancelling puts the last accepted values back. Language, subtitle and brightness
 * changes take effect immediately, with no confirmation.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DisplaySettingPanel : SerializedMonoBehaviour
{
    [Header("显示模式")]
    [SerializeField]
    private List<Toggle> displayModeToggle;
    [Header("分辨率")]
    [SerializeField]
    private TMP_Dropdown resolutionDropdown;
    [Header("语言")]
    [SerializeField]
    private TMP_Dropdown languageDropdown;
    [Header("字幕")]
    [SerializeField]
    private List<Toggle> subtitleToggle;
    [Header("画面亮度")]
    [SerializeField]
    private Slider brightnessSlider;
    
    
    /// <summary>
    /// The last confirmed display mode and resolution index; RevertSettings restores these on
    /// cancel.
    /// </summary>
    private int lastDiaplayMode;
    private int lastResolution;
    
    void Start()
    {
        // 初始化当前显示模式
        lastDiaplayMode = DataManager.Instance.DisplayMode;
        // The stored display mode and subtitle type are used directly as indexes into the toggle
        // lists.
        displayModeToggle[DataManager.Instance.DisplayMode].isOn = true;

        subtitleToggle[GlobalManager.Instance.videoManager.showSubtitlesType].isOn = true;
        
        brightnessSlider.value = BrightnessToSliderValue(DataManager.Instance.Brightness);
        lastResolution = DataManager.Instance.Resolution;
        resolutionDropdown.value = lastResolution;
        
        // 添加监听器
        for(int i = 0; i<displayModeToggle.Count; i++)
        {
            int index = i;
            displayModeToggle[index].onValueChanged.AddListener((isOn) => OnDisplayModeChanged(index,isOn));
        }

        languageDropdown.onValueChanged.AddListener(OnLanguageChanged);
        
        for(int i = 0; i<subtitleToggle.Count; i++)
        {
            int index = i;
            subtitleToggle[index].onValueChanged.AddListener((isOn) => OnSubtitleChanged(index,isOn));
        }
        
        brightnessSlider.onValueChanged.AddListener(OnBrightnessChanged);
        resolutionDropdown.onValueChanged.AddListener(OnResolutionChanged);

        // 初始化语言选项
        languageDropdown.options.Clear();
        // Only languages with an ID above 0 become options, in the table's order.
        // OnLanguageChanged turns option i into language ID i + 1.
        foreach (var item in LanguageTypeCfgMgr.Instance.Dict)
        {
            if(item.Value.ID>0)
                languageDropdown.options.Add(new TMP_Dropdown.OptionData(item.Value.Desc));
        }

        // 设置当前语言并刷新Dropdown
        for (int i = 0; i < languageDropdown.options.Count; i++)
        {
            // Selects the option whose text matches the current language's description. The
            // listener is already attached, so a changed index also runs OnLanguageChanged.
            if (LanguageTypeCfgMgr.Instance.GetDataByID(LocalizationMgr.curLanguage).Desc == languageDropdown.options[i].text)
            {
                languageDropdown.value = i;
                break;
            }
        }
    }

    private void OnDisplayModeChanged(int option,bool isOn)
    {
        // 展示确认UI
        // A revert stores the old mode before turning its toggle on, so it asks nothing again.
        if (isOn && option != DataManager.Instance.DisplayMode)
        {
            // The new mode is stored right after the dialog is requested, without waiting for an
            // answer.
            ConfirmSettingsChange();
            DataManager.Instance.DisplayMode = option;
        }
        // Child 0 of each toggle mirrors its on state, both for the toggle turning off and for the
        // one turning on.
        displayModeToggle[option].transform.GetChild(0).gameObject.SetActive(isOn);
    }

    private void OnResolutionChanged(int option)
    {
        // As with the display mode, the new index is stored without waiting for the dialog's
        // answer.
        ConfirmSettingsChange();
        DataManager.Instance.Resolution = option;
    }

    private void OnLanguageChanged(int option)
    {
        // Example: the first option, index 0, requests language 1. Achievement pages and video
        // subtitles are then refreshed for the new language.
        option += 1;
        LocalizationMgr.Instance.ChangeLanguage(option);
        GlobalManager.Instance.achievementManager.RefreshAllPages();
        MediaPlayerManager.Instance.UpdateSubtitles();
    }
    
    private void OnSubtitleChanged(int option,bool isOn)
    {
        if (isOn)
        {
            // The toggle's index is passed on as the subtitle type.
            GlobalManager.Instance.videoManager.SetSubtitlesType(option);
        }
        subtitleToggle[option].transform.GetChild(0).gameObject.SetActive(isOn);
    }

    public void OnBrightnessChanged(float val)
    {
        // Slider value 5 is neutral. Above it, 25 slider units make one brightness unit (30 gives
        // 1); below it, 2 units do (0 gives -2.5).
        val -= 5;
        if (val > 0)
        {
            val = val / 25;
        }
        else if (val < 0)
        {
            val = val / 2;
        }
        DataManager.Instance.Brightness=val;
    }
    
    /// <summary>
    /// 将亮度值转换为 Slider 值
    /// </summary>
    /// <param name="brightness">亮度值</param>
    /// <returns>Slider 值</returns>
    private float BrightnessToSliderValue(float brightness)
    {
        // Inverse of OnBrightnessChanged: brightness 1 gives 30, -2.5 gives 0, and 0 gives 5.
        if (brightness > 0)
        {
            return brightness * 25f + 5;
        }
        else if (brightness < 0)
        {
            return brightness * 2f + 5;
        }
        else
        {
            return 5;
        }
    }

    private void ConfirmSettingsChange()
    {
        ShowConfirmationDialog(LocalizationMgr.GetWordByDirect(15067), OnConfirmChange, OnCancelChange);
    }

    private void OnConfirmChange()
    {
        // Accepting makes the values now in DataManager the new revert point, then saves them.
        lastDiaplayMode = DataManager.Instance.DisplayMode;
        lastResolution = DataManager.Instance.Resolution;
        DataManager.Instance.SaveSettingInfo();
    }

    private void OnCancelChange()
    {
        RevertSettings();
    }


    /// <summary>
    /// 恢复为上一次的设置
    /// </summary>
    /// <param name="kv"></param>
    private void RevertSettings(params object[] kv)
    {
        DataManager.Instance.DisplayMode = lastDiaplayMode;
        // Setting isOn re-fires OnDisplayModeChanged, which then only updates the toggles' look.
        displayModeToggle[lastDiaplayMode].isOn = true;
        // Assigning the value and refreshing the caption shows the last accepted resolution again.
        resolutionDropdown.value = lastResolution;
        resolutionDropdown.RefreshShownValue();
    }

    private void ShowConfirmationDialog(string message, Action onConfirm, Action onCancel)
    {
        UIManager.Instance.ShowUIForms("PopUpPanel", message, onConfirm, onCancel);
    }

}
