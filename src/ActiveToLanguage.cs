/*
 * Shows its GameObject only while the current language equals languageId, checking once in Awake
 * and again on each LocalizationMgr refresh until destroyed.
 */
using UnityEngine;

/// <summary>
/// 自动设置指定语言是显示或隐藏
/// </summary>
public class ActiveToLanguage : MonoBehaviour
{
    /// <summary>
    /// 指定的语言Id
    /// </summary>
    public int languageId;
    void Awake()
    {
        SetActive();

        LocalizationMgr.Instance.RefreshHander += SetActive;
    }

    void SetActive()
    {
        gameObject.SetActive(LocalizationMgr.curLanguage == languageId);
    }

    void OnDestroy()
    {
        LocalizationMgr.Instance.RefreshHander -= SetActive;
    }
}
