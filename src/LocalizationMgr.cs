using System;
using UnityEngine;

/// <summary>
/// Current language and the texts and images of the language tables for it.
/// </summary>
public class LocalizationMgr
{
    private static LocalizationMgr instance;
    public static LocalizationMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// 1 Simplified Chinese, 2 Traditional Chinese, 3 English, 4 Japanese, 5 Vietnamese.
    /// </summary>
    public static int curLanguage = 3;

    public event Action RefreshHander;

    /// <summary>
    /// Takes the saved language; without one the current (English by default) stays.
    /// </summary>
    public void Init()
    {
        if (ES3.KeyExists("AppLanguage"))
        {
            curLanguage = ES3.Load<int>("AppLanguage");
        }
    }

    public void ChangeLanguage(int languageId)
    {
        curLanguage = languageId;
        ES3.Save("AppLanguage", languageId);
        RefreshHander?.Invoke();
    }

    /// <summary>
    /// Name of the current language, as the language table columns name it (subtitle folder).
    /// </summary>
    public string GetLanguageStr()
    {
        return Pick("ChineseSimplified", "ChineseTraditional", "English", "Japanese", "Vietnamese");
    }

    /// <summary>
    /// Text of a LanguageItem row; an unknown id gives the id itself.
    /// </summary>
    public static string GetWordByDirect(int id)
    {
        LanguageItemCfg cfg = LanguageItemCfgMgr.Instance.GetDataByID(id);
        return cfg == null ? id.ToString() : Pick(cfg.ChineseSimplified, cfg.ChineseTraditional, cfg.English, cfg.Japanese, cfg.Vietnamese);
    }

    /// <summary>
    /// Image key of a LanguageImg row; null for an unknown id.
    /// </summary>
    public static string GetImgById(int id)
    {
        LanguageImgCfg cfg = LanguageImgCfgMgr.Instance.GetDataByID(id);
        return cfg == null ? null : Pick(cfg.ChineseSimplified, cfg.ChineseTraditional, cfg.English, cfg.Japanese, cfg.Vietnamese);
    }

    /// <summary>
    /// Makes the text on go show word id now and after every language change.
    /// </summary>
    public static void AddTextNotfication(GameObject go, int id)
    {
        TextNotification notification = go.GetOrAddComponent<TextNotification>();
        notification.textId = id;
        notification.Refresh();
    }

    private static string Pick(string chineseSimplified, string chineseTraditional, string english, string japanese, string vietnamese)
    {
        switch (curLanguage)
        {
            case 1: return chineseSimplified;
            case 2: return chineseTraditional;
            case 4: return japanese;
            case 5: return vietnamese;
            default: return english;
        }
    }
}
