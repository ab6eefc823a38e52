/*
 * Translucent popup shown when a chapter ends. Display animates four affinity bars one after
 * another and plays the chapter-end clip as background music. The buttons lead either back to the
 * storyline detail panel for the current character card or straight into the next card's
 * storyline. On the back route, SaveData first marks the current character finished if the playing
 * clip is an ending. Hover state on the two buttons toggles their "highLight" child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SUIFW;
using UnityEngine.EventSystems;

public class ChapterEndPanel : BaseUIForms
{
    public Button backBtn;

    private CharacterData characterData;
    private GameResultCfg gameResultCfg;
    private bool isButtonClicked;

    public Button backStoryBtn;
    public Button nextChapterBtn;

    public List<Image> loveImages;
    public List<TextMeshProUGUI> loveValueTxts;

    private ChapterEndSound chapterEndSound;
    private UIStateExpansion backStoryBtnState;
    private UIStateExpansion chapterEndSoundState;
    
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Translucence;
        backBtn.onClick.AddListener(OnClickBackStoryBtn);
        backStoryBtn.onClick.AddListener(OnClickBackStoryBtn);
        nextChapterBtn.onClick.AddListener(OnClickNextChapterBtn);
        backStoryBtnState = backStoryBtn.transform.GetComponent<UIStateExpansion>();
        chapterEndSoundState = nextChapterBtn.transform.GetComponent<UIStateExpansion>();
        chapterEndSound = GetComponent<ChapterEndSound>();
    }

    private void Start()
    {
        // Subscribed in Start, after Awake has cached both UIStateExpansion components. The two
        // explicit Normal calls then hide each highlight before the first hover.
        backStoryBtnState.OnUIStateChange += OnUIStateChange;
        chapterEndSoundState.OnUIStateChange += OnUIStateChange;
        
        OnUIStateChange(UIState.Normal,backStoryBtnState.transform);
        OnUIStateChange(UIState.Normal,chapterEndSoundState.transform);
    }

    private void OnUIStateChange(UIState state,Transform owner)
    {
        if (state == UIState.Highlight)
        {
            owner.Find("highLight").gameObject.SetActive(true);
            
        }
        else
        {
            owner.Find("highLight").gameObject.SetActive(false);

        }
    }

    private void OnClickBackStoryBtn()
    {
        // Saving comes first, so the ending flag is stored before the forms close and a new
        // storyline is set up.
        SaveData();
        MonoSingleton<GlobalManager>.Instance.videoManager.win.SetPlayBackRate(1f);
        isButtonClicked = true;
        UIManager.Instance.CloseOrReturnUIForms(UIConst.ChapterEndPanel);
        UIManager.Instance.CloseOrReturnUIForms("GameWin");
        // Unlike ContinueGame, this route also resets the playback rate to 1 and reloads the
        // current character card's storyline through SetInfo before opening the detail panel.
        MonoSingleton<GlobalManager>.Instance.videoManager.SetInfo(CharacterCardCfgMgr.Instance.GetDataByID(MonoSingleton<GlobalManager>.Instance.videoManager.curCharacterId).StorylineID,null,true); 
        CharacterCardCfg curChaData = CharacterCardCfgMgr.Instance.GetDataByID(MonoSingleton<GlobalManager>.Instance.videoManager.GetCurCharacterData().characterID);
        UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel,curChaData);
        AudioManager.Instance.StopVideoBGM();
    }

    private void OnClickNextChapterBtn()
    {
        UIManager.Instance.CloseOrReturnUIForms(UIConst.ChapterEndPanel);
        // The next card is found by adding 1 to the current ID, so current 3 loads card 4 and
        // plays its StorylineID. This route does not call SaveData.
        CharacterCardCfg curStorylineData = CharacterCardCfgMgr.Instance.GetDataByID(MonoSingleton<GlobalManager>.Instance.videoManager.curCharacterId+1);
        MonoSingleton<GlobalManager>.Instance.videoManager.PlayNext(0,curStorylineData.StorylineID,true);  
    }

    private IEnumerator ShowLoveValue()
    {
        // i runs from 1 to 4 as the character ID, and i - 1 indexes the bars, so loveImages and
        // loveValueTxts need at least four entries.
        for (int i = 1; i < 5; i++)
        {
            loveImages[i - 1].fillAmount = 0;
            loveValueTxts[i - 1].text = "0%";
            var curLove = MonoSingleton<GlobalManager>.Instance.videoManager.GetLoveById(i);

            var loveTable = CharacterLoveCfgMgr.Instance.Dict;
            // The maximum is the sum of LoveValue over every affinity table row for this
            // character. For example, rows of 40, 40 and 40 give 120, and a current value of 30
            // then fills 0.25 and shows "25%".
            var max = 0;
            foreach (var love in loveTable.Values)
            {
                if(love.CharacterID== i)
                {
                    max += love.LoveValue;
                }
            }
            var fill = Mathf.Clamp01((float)curLove / max);
            float elapsedTime = 0f;
            float startNumber = 0;
            float duration = 0.5f; 

            // Each bar grows linearly from 0 to its fill over 0.5 seconds, one step per frame, so
            // the four bars take about two seconds in sequence.
            while (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                // 计算插值因子 t
                float t = Mathf.Clamp01(elapsedTime / duration);
                // 进行线性插值
                float currentNumber = Mathf.Lerp(startNumber, fill, t); 
                // 设置当前数字的值  
                loveImages[i - 1].fillAmount = currentNumber;
                // Math.Floor truncates the percentage, so 0.256 shows "25%" rather than rounding
                // to 26.
                loveValueTxts[i - 1].text = System.Math.Floor((double)(currentNumber*100))+"%";
                // 等待下一帧
                yield return null;
            }
            loveImages[i - 1].fillAmount = fill;
            loveValueTxts[i - 1].text = System.Math.Floor((double)(fill * 100)) + "%";
            chapterEndSound.BalanceTicket();
        }
    }

    private void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so the localization manager
        // never calls a disabled panel.
        LocalizationMgr.Instance.RefreshHander += Refresh;
    }
    private void OnDisable()
    {
        LocalizationMgr.Instance.RefreshHander -= Refresh;
    }

    private void Refresh()
    {
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        characterData = MonoSingleton<GlobalManager>.Instance.videoManager.GetCurCharacterData();
        int currentCharacterId = MonoSingleton<GlobalManager>.Instance.videoManager.curCharacterId;
        gameResultCfg = GameResultCfgMgr.Instance.GetDataByID(currentCharacterId);

        // Setting the flag here makes Update return at once, so key presses are ignored from this
        // point on.
        isButtonClicked = true;
        StartCoroutine(ShowLoveValue());

        #region 播放章节完成的音频
        string clipName = "AudioClip/{0}";
        AudioClip clip = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format(clipName, "UI/Sound_UI_ChapterEndPanel.ogg"));
        AudioManager.Instance.PlayBGM(clip);
        #endregion
    }

    public override void Hiding()
    {
        base.Hiding();
        AudioManager.Instance.StopBGM();
    }

    private IEnumerator PlayAudio()
    {
        // Plays the seal clip 1.3 seconds after the coroutine is started.
        yield return new WaitForSeconds(1.3f);
        AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip("AudioClip/UI/Sound_UI_Balance_Seal.ogg"));
    }


    void Update()
    {
        // While the flag is set, no input is handled. Display and the back handler both set it.
        if (isButtonClicked)
        {
            return;
        }

        if (IsPointerOverUIObject(backBtn))
        {
            return;
        }
        // 检查是否有任意按键被按下
        if (Input.anyKeyDown)
        {
            ContinueGame();
        }
    }
    
    /// <summary>
    /// Raycasts through every raycaster of the current EventSystem at the mouse position. Only a
    /// hit on the button's own GameObject counts, not a hit on its children.
    /// </summary>
    bool IsPointerOverUIObject(Button button)
    {
        // 创建指针事件数据
        PointerEventData eventData = new PointerEventData(EventSystem.current)
        {
            position = new Vector2(Input.mousePosition.x, Input.mousePosition.y)
        };

        // 发射射线
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        // 检查是否指向特定按钮
        foreach (var result in results)
        {
            if (result.gameObject == button.gameObject)
            {
                return true;
            }
        }

        return false;
    }

    private void ContinueGame()
    {
        // Same exit as the back route, but without resetting the playback rate or reloading the
        // storyline.
        SaveData();
        UIManager.Instance.CloseOrReturnUIForms(UIConst.ChapterEndPanel);
        UIManager.Instance.CloseOrReturnUIForms("GameWin");
        CharacterCardCfg curChaData = CharacterCardCfgMgr.Instance.GetDataByID(MonoSingleton<GlobalManager>.Instance.videoManager.GetCurCharacterData().characterID);
        UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel,curChaData);
        AudioManager.Instance.StopVideoBGM();
    }

    private void SaveData()
    {
        // Only a clip whose IsEnding equals 1 marks the character finished and writes it through
        // SaveDataToES. Any other clip saves nothing.
        if (MonoSingleton<GlobalManager>.Instance.videoManager.movieClipCfg.IsEnding == 1)
        {
            MonoSingleton<GlobalManager>.Instance.videoManager.GetCurCharacterData().isEnd = true;
            MonoSingleton<GlobalManager>.Instance.videoManager.SaveDataToES(MonoSingleton<GlobalManager>.Instance.videoManager.GetCurCharacterData());
        }
    }
}
