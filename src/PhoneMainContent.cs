/*
 * Drives the phone's home screen by wiring each button either to a UIManager form or to a sibling
 * view on the owning PhoneViewPanel. On wake-up it clones the setting button into an extra
 * achievement button and swaps in its icon and text id. Icons are looked up first among loaded
 * sprites and then through Addressables. They are cached in static fields, so later instances skip
 * the search. InitData must supply the panel before the address book or memorandum buttons are
 * clicked, because those handlers call into it.
 */
using DG.Tweening;
using SUIFW;
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class PhoneMainContent : MonoBehaviour
{
    public Button goonGameBtn;
    public Button goonGameBtn2;
    public Button addressbookBtn;
    public Button settingBtn;
    public Button returnMainBtn;
    public Button memorandumBtn;
    public Button storylineBtn;
    public Button rankBtn;
    public Button archiveBtn;
    private PhoneViewPanel _phoneViewPanel;
    /// <summary>
    /// Static, so a sprite found by one instance is reused by every later one; null means it has
    /// not been found yet.
    /// </summary>
    private static Sprite _achievementIcon;
    private static Sprite _quitIcon;

    void Awake()
    {
        // Not awaited. It runs synchronously up to its first await, so the cloned button exists
        // before the listeners below are added, while the icon lookups may still be pending.
        prepareNewButton();

        goonGameBtn.onClick.AddListener(OnClickGoonGameBtn);
        goonGameBtn2.onClick.AddListener(OnClickGoonGameBtn);
        addressbookBtn.onClick.AddListener(OnClickAddressbookBtn);
        settingBtn.onClick.AddListener(OnClickSettingBtn);
        returnMainBtn.onClick.AddListener(OnClickReturnMainBtn);
        memorandumBtn.onClick.AddListener(OnClickMemorandumBtn);
        storylineBtn.onClick.AddListener(OnClickStoryLineBtn);
        rankBtn.onClick.AddListener(OnClickRankBtn);
        archiveBtn.onClick.AddListener(OnClickArchiveBtn);

        // Only these five buttons report state changes; goonGameBtn2, memorandumBtn, storylineBtn
        // and rankBtn are not hooked.
        goonGameBtn.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
        addressbookBtn.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
        settingBtn.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
        returnMainBtn.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
        archiveBtn.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;

        OnUIStateChange(UIState.Normal, goonGameBtn.transform);
        OnUIStateChange(UIState.Normal, addressbookBtn.transform);
        OnUIStateChange(UIState.Normal, settingBtn.transform);
        OnUIStateChange(UIState.Normal, returnMainBtn.transform);
        OnUIStateChange(UIState.Normal, archiveBtn.transform);
    }

    private void OnUIStateChange(UIState state, Transform owner)
    {
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData(PhoneViewPanel phoneViewPanel)
    {
        this._phoneViewPanel = phoneViewPanel;
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public void ShowUI()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击继续游戏
    /// </summary>
    private void OnClickGoonGameBtn()
    {
        // Closing the phone form is how play continues; PhoneViewPanel.Hiding then sends the
        // unpause message.
        UIManager.Instance.CloseOrReturnUIForms("PhoneViewPanel");
    }

    /// <summary>
    /// 点击地址簿
    /// </summary>
    private void OnClickAddressbookBtn()
    {
        _phoneViewPanel.ShowAddressbookContent();
    }

    /// <summary>
    /// 点击设置
    /// </summary>
    private void OnClickSettingBtn()
    {
        UIManager.Instance.ShowUIForms(UIConst.SettingPanel);
    }

    /// <summary>
    /// 点击故事线
    /// </summary>
    private void OnClickStoryLineBtn()
    {
        // Finds the card config for the character the video manager reports as current, and passes
        // it with true to the story-line form.
        CharacterCardCfg pointCharacter = CharacterCardCfgMgr.Instance.GetDataByID(GlobalManager.Instance.videoManager.GetCurCharacterData().characterID);
        UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel, pointCharacter, true);
    }

    /// <summary>
    /// 点击排行榜
    /// </summary>
    private void OnClickRankBtn()
    {
        UIManager.Instance.ShowUIForms("RankPanel");
    }

    /// <summary>
    /// 点击资料
    /// </summary>
    private void OnClickArchiveBtn()
    {
        UIManager.Instance.ShowUIForms("AchievementPanel");
    }


    /// <summary>
    /// 点击返回主界面
    /// </summary>
    private void OnClickReturnMainBtn()
    {
        string sure = LocalizationMgr.GetWordByDirect(15049);
        // The pop-up gets the localized prompt and a callback; the callback closes the loading and
        // phone forms, shows the login form, then quits the application.
        UIManager.Instance.ShowUIForms("PopUpPanel", sure, new Action(
            () =>
            {
                UIManager.Instance.CloseOrReturnUIForms(UIConst.LoadingPanel);
                UIManager.Instance.CloseOrReturnUIForms("PhoneViewPanel");
                UIManager.Instance.ShowUIForms(UIConst.LoginPanel);
                
                Application.Quit();

            }), null);
    }

    /// <summary>
    /// 点击备忘录
    /// </summary>
    private void OnClickMemorandumBtn()
    {
        _phoneViewPanel.ShowMemorandumContent();
    }

    /// <summary>
    /// Click handler of the cloned button: closes the phone, shows the login form, then opens the
    /// achievement form over it.
    /// </summary>
    void OnAchievementClick()
    {
        UIManager.Instance.CloseOrReturnUIForms("PhoneViewPanel");
        UIManager.Instance.ShowUIForms(UIConst.LoginPanel);
        UIManager.Instance.ShowUIForms("AchievementPanel");
    }

    async void prepareNewButton()
    {
        // Clones settingBtn into the same parent, shifted 170 units left in local space, so the
        // clone inherits its look and its TextNotification children.
        Button achievementBtn = Instantiate(settingBtn, settingBtn.transform.parent);
        achievementBtn.transform.localPosition += new Vector3(-170, 0, 0);
        // Only logs which sprite each child image uses; nothing is changed here.
        foreach (Image image in achievementBtn.GetComponentsInChildren<Image>(true))
        {
            if (image.sprite != null)
            {
                Debug.Log($"Button 2 Sub-Image: { image.gameObject.name } using Sprite: { image.sprite.name }");
            }
        }

        // Drops the clone's runtime click listeners so that it opens the achievement flow rather
        // than settings.
        achievementBtn.onClick.RemoveAllListeners();
        achievementBtn.onClick.AddListener(OnAchievementClick);

        // SET ACHIEVEMENT ICON
        if (_achievementIcon == null)
        {
            // Awaited, so the rest of this method resumes later. Only the first instance pays the
            // search cost, because the result stays in the static field.
            _achievementIcon = await findSpriteByName("Tex_UI_zhangjie_frame_11");
        }

        if (_achievementIcon != null)
        {
            setSpriteOnButton(achievementBtn, _achievementIcon);
            // Points the clone's notification text at a different id, so its label no longer
            // matches the setting button's.
            setNewNotificationID(achievementBtn, 1707);
        }
        else
        {
            Debug.LogWarning("Achievement Icon not yet in memory - Search Failed.");
        }

        // SET QUIT ICON
        if (_quitIcon == null)
        {
            _quitIcon = await findSpriteByName("Tex_UI_zhujiemian_icon_01");
        }

        if (_quitIcon != null)
        {
            // The quit icon goes on the existing return button, not on a clone.
            setSpriteOnButton(returnMainBtn, _quitIcon);
        }
        else
        {
            Debug.LogWarning("Quit Icon not yet in memory - Search Failed.");
        }
    }

    public void setSpriteOnButton(Button buttonToChange, Sprite spriteToSet)
    {
        // Includes the button's own Image and any inactive children, so every image under the
        // button shows the same sprite.
        foreach (Image image in buttonToChange.GetComponentsInChildren<Image>(true))
        {
            image.sprite = spriteToSet;
        }
    }

    public void setNewNotificationID(Button buttonToChange, int newID)
    {
        // Each TextNotification found, inactive ones included, gets the new id and refreshes at
        // once.
        foreach (TextNotification tn in buttonToChange.GetComponentsInChildren<TextNotification>(true))
        {
            if (tn != null)
            {
                tn.textId = newID;
                tn.Refresh();
            }
        }
    }

    public async Task<Sprite> findSpriteByName(string spriteName)
    {
        // FIRST, LET'S CHECK IF THE SPRITE EXISTS IN MEMORY!
        // !!! WARNING - SLOW! BEGGING FOR OPTIMISATION !!!

        if (string.IsNullOrEmpty(spriteName))
            return null;

        // Scans every loaded Sprite, including ones not in any scene, and returns the first whose
        // name matches exactly; the cost grows with the number of loaded sprites.
        Sprite[] sprites = Resources.FindObjectsOfTypeAll<Sprite>();
        foreach (Sprite sprite in sprites)
            if (sprite.name == spriteName)
                return sprite;

        // OTHERWISE, LOAD THE ADDRESSABLE ASYNCRONOUSLY
        // CODE IF LOADING THE ADDRESSABLE VIA ADDRESSABLE PATH:
        var handle = Addressables.LoadAssetAsync<Sprite>(spriteName);
        // Uses the same string as an Addressables key; awaiting the handle's Task resumes this
        // method once loading ends.
        await handle.Task;

        // On failure the handle is released and null is returned, and the caller then logs a
        // warning and leaves the button unchanged.
        if (handle.Status == AsyncOperationStatus.Succeeded)
        {
            return handle.Result;
        }
        else
        {
            Addressables.Release(handle);
            return null;
        }
    }
}
