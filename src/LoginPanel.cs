/*
 * Main menu. Awake wires each button to a handler and listens for "StartGameBtnTxt". It also
 * localises the menu labels and clones the settings button, 170 units to its left, as an
 * achievements button that uses a sprite found by name among loaded sprites. Display re-applies
 * the labels and loops the menu background video. Entering the game picks a storyline id from
 * saved progress or character card data and passes it to the video manager. The other buttons open
 * panels or confirmation pop-ups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;
using SUIFW;
using TMPro;

public class LoginPanel : BaseUIForms
{
    public Button enterBtn;
    public Button storyBtn;
    public Button rankBtn;
    public Button archivesBtn;
    public Button settingBtn;
    public Button quitBtn;

    public CanvasGroup ButtonBtns;

    //背景视频播放器
    public DisplayUGUI displayUgui;
    public GameObject mask;
    
    public TextMeshProUGUI startTxt;
    public TextMeshProUGUI startTxt1;
    public GameObject StartImage;
    public GameObject ContinueImage;
    private bool ignoreNextDisplay;
    private Dictionary<Transform,IEnumerator> functionMap = new Dictionary<Transform,IEnumerator>();

    /// <summary>
    /// Static, so once the sprite search in Awake succeeds, later instances reuse the result
    /// without searching again.
    /// </summary>
    static Sprite _miniGameIcon;

    private void Awake()
    {
        Debug.LogWarning("LoginPanel wakes up");
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;

        enterBtn.onClick.AddListener(OnEnterButtonClick);
        archivesBtn.onClick.AddListener(OnPhotoAlbumClick);
        storyBtn.onClick.AddListener(OnStoryLineClick);
        rankBtn.onClick.AddListener(OnRankClick);
        settingBtn.onClick.AddListener(OnSettingClick);
        quitBtn.onClick.AddListener(OnQuitClick);



        DOTween.Init();

        MessageCenter.AddMsgListener("StartGameBtnTxt", OnStartImage);

        setMenuTextLanguages();
        
        

        //create button duplicate for achievements

        Button dupeButton = Instantiate(settingBtn, settingBtn.transform.parent);
        dupeButton.transform.localPosition += new Vector3(-170,0,0);

        Image[] allImages = dupeButton.GetComponentsInChildren<Image>(true);
        foreach (Image img in allImages)
        {
            if (img.sprite != null)
            {
                Debug.Log($"Button 2 Sub-Image: {img.gameObject.name} using Sprite: {img.sprite.name}");
            }
        }
        // Clears whatever listeners the clone carries, so it only opens achievements.
        dupeButton.onClick.RemoveAllListeners();
        dupeButton.onClick.AddListener(OnAchievementClick);
        // If the clone's root has no Image, its child named "Background" is used instead; Find
        // returns null and this throws if that child is absent.
        Image dupeImage = dupeButton.GetComponent<Image>();
        if(dupeImage == null)
        {
            dupeImage = dupeButton.transform.Find("Background").GetComponent<Image>();
        }

        if (_miniGameIcon==null) 
        {
            
            // FindObjectsOfTypeAll scans every Sprite currently loaded, so the icon is found only
            // if something has already loaded it; otherwise the warning below is logged and the
            // clone keeps the settings sprite.
            Sprite[] s = Resources.FindObjectsOfTypeAll<Sprite>();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i].name == "Tex_UI_zhangjie_frame_11")
                {
                    _miniGameIcon = s[i];
                    break;
                }
            }
        }
        if(_miniGameIcon != null)
        {
            dupeImage.sprite = _miniGameIcon;
            
        }
        else
        {
            Debug.LogWarning("MiniGame Icon not yet in memory.");
        }
        
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        setMenuTextLanguages();
        MediaPlayerManager.Instance.PlayVideo("LoginPanel/Display.mp4", displayUgui, true);
    }

    private void OnStartImage(object[] kv)
    {
        // The word id depends on whether a saved "MovieClipID" key exists; setMenuTextLanguages
        // chooses between the same two ids.
        int wordId = ES3.KeyExists("MovieClipID") ? 1505 : 1705;
        startTxt.text = LocalizationMgr.GetWordByDirect(wordId);
        if (startTxt1 != null)
        {
            startTxt1.text = LocalizationMgr.GetWordByDirect(wordId);
        }
    }
    IEnumerator StartIE()
    {
        yield return new WaitForSeconds(4);
       
    }

    /// <summary>
    /// Highlight hides child 0, plays the particle system under "VFX_Button_Appear" and fades child
    /// 1 in from transparent after a 0.5-second delay; any other state reverses this. The owner
    /// needs at least two children and that named child.
    /// </summary>
    private void OnUIStateChange(UIState state, Transform owner)
    {
        if (state == UIState.Highlight)
        {
            owner.GetChild(0).gameObject.SetActive(false);
            owner.Find("VFX_Button_Appear").GetComponentInChildren<ParticleSystem>().Play();
            owner.GetChild(1).gameObject.SetActive(true);
            owner.GetChild(1).GetComponent<Image>().color = new Color(1,1,1,0);
            owner.GetChild(1).GetComponent<Image>().DOFade(1, 0.5f).SetDelay(0.5f);
        }
        else
        {
            owner.GetChild(1).gameObject.SetActive(false);
            owner.GetChild(0).gameObject.SetActive(true);
            owner.Find("VFX_Button_Appear").GetComponentInChildren<ParticleSystem>().Stop();
        }
    }

    /// <summary>
    /// Highlighted elements grow to 1.2 times their size over 0.3 seconds and return to 1
    /// otherwise.
    /// </summary>
    private void OnUIScaleChange(UIState state, Transform owner)
    {
        if (state == UIState.Highlight)
        {
            owner.DOScale(1.2f, 0.3f);
        }
        else
        {
            owner.DOScale(1, 0.3f);
        }
    }
    private void OnEnterButtonClick()
    {
        int movieClip = 0;

        //判断存档是否存在
        if (ES3.KeyExists("MovieClipID"))
        {
            movieClip = ES3.Load<int>("MovieClipID");
        }
        else if (File.Exists(GameConst.ConfigLevel_LockPath))
        {
            movieClip = CharacterCardCfgMgr.Instance.GetDataByID(1).StorylineID;
        }
        else
        {
            movieClip = CharacterCardCfgMgr.Instance.GetDataByID(4).StorylineID;
        }
        MonoSingleton<GlobalManager>.Instance.videoManager.EnterGame(movieClip);
    }
    
    //画作
    private void OnPhotoAlbumClick()
    {
        UIManager.Instance.ShowUIForms(UIConst.PhotoAlbumPanel);
    }

    //剧情选择
    private void OnStoryLineClick()
    {
        UIManager.Instance.ShowUIForms(UIConst.StoryLinePanel);
    }

    private void OnAchievementClick()
    {
        // Clicks are ignored until the achievement manager reports that it is initialised.
        if (!MonoSingleton<GlobalManager>.Instance.achievementManager.isInit)
        {
            return;
        }
        UIManager.Instance.ShowUIForms("AchievementPanel");
        
    }

    //跳过选项
    private void OnRankClick()
    {
        
    }

    //更多按钮

    private void OnSettingClick()
    {
        UIManager.Instance.ShowUIForms(UIConst.SettingPanel);
    }

    public void OnClickResetData()
    {
        MessageCenter.SendMessage("ClearData");//清理数据时，清除保存的语言信息
    }

    public void OnClickBtnResetData()
    {
        // Clearing character data runs only if the pop-up invokes the confirm action passed with
        // the message text below.
        Action onClickConfirm = () =>
        {
            MonoSingleton<GlobalManager>.Instance.videoManager.ClearCharacterData();
        };
        UIManager.Instance.ShowUIForms("PopUpPanel", LocalizationMgr.GetWordByDirect(15032), onClickConfirm, null, true);
    }

    private void OnQuitClick()
    {
        Action onClickConfirm = () =>
        {
            Application.Quit();
        };
        UIManager.Instance.ShowUIForms("PopUpPanel", LocalizationMgr.GetWordByDirect(15049), onClickConfirm, null);
    }


    //我家本子换语言后菜单上的文字没有更新 这里强制它们在换语言的时候也更新
    //为了防止发生在第一次没有保存语言的情况下 所以监听每次打开菜单的操作 而不监听语言变化
    List<TMP_Text> menuNewTextList = new List<TMP_Text>();
    /// <summary>
    /// Static, so the last applied language is shared by every instance; a call returns at once
    /// when the current language equals it, which keeps repeated calls from Awake and Display
    /// cheap.
    /// </summary>
    static int lastLanguageUsed = 0;
    public void setMenuTextLanguages()
    {
        if(lastLanguageUsed == LocalizationMgr.curLanguage)
        {
            return;
        }
        Debug.Log($"Updating Menu Text for ID {LocalizationMgr.curLanguage}");
        if (ES3.KeyExists("MovieClipID"))
        {
            startTxt.text = LocalizationMgr.GetWordByDirect(1505);
            if(startTxt1 != null)
            {
                startTxt1.text = LocalizationMgr.GetWordByDirect(1505);
            }
        }
        else
        {
            startTxt.text = LocalizationMgr.GetWordByDirect(1705);
            if(startTxt1 != null)
            {
                startTxt1.text = LocalizationMgr.GetWordByDirect(1705);
            }
        }
        // Every text under the story and archive buttons, including inactive ones, gets the same
        // word.
        foreach (TMP_Text oneTxt in storyBtn.GetComponentsInChildren<TMP_Text>(true))
        {
            if(oneTxt != null)
            {
                oneTxt.text = LocalizationMgr.GetWordByDirect(1704);
            }
        }
        foreach (TMP_Text oneTxt in archivesBtn.GetComponentsInChildren<TMP_Text>(true))
        {
            if(oneTxt != null)
            {
                oneTxt.text = LocalizationMgr.GetWordByDirect(1706);
            }
        }
        string newTxt = LocalizationMgr.GetWordByDirect(15031);
        // The first pass collects each TMP_Text under the panel whose text is literally "New" and
        // localises it. Later passes must reuse that list, because after replacement those texts
        // no longer read "New".
        if(menuNewTextList.Count > 0) //has been initialized
        {
            foreach (var item in menuNewTextList)
            {
                if(item != null)
                {
                    item.text = newTxt;
                }
            }
            lastLanguageUsed = LocalizationMgr.curLanguage;
            return;
        }
        else
        {
            foreach (TMP_Text oneTxt in GetComponentsInChildren<TMP_Text>(true))
            {
                if(oneTxt != null && oneTxt.text == "New")
                {
                    menuNewTextList.Add(oneTxt);
                    oneTxt.text = newTxt;
                }
            }
        }
        lastLanguageUsed = LocalizationMgr.curLanguage;
    }
}
