/*
 * Drives one character chapter card in a story-line panel. DisplayCharacterCard fills in lock
 * state, progress, artwork, localized name and a number badge from config and saved character
 * data. Highlight changes from UIStateExpansion start a half-second delayed chapter video and set
 * the Animator's Highlight flag; losing highlight cancels the video and restores the still
 * picture. A "DisplayUIShow" message, heard only while the card is enabled, hides the picture once
 * this card's video surface shows. Clicks open the detail panel with the stored config, but only
 * after DisplayCharacterCard has marked the card unlocked.
 */
using RenderHeads.Media.AVProVideo;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SUIFW;

public class CharacterCard : MonoBehaviour
{
    /// <summary>
    /// When true, DisplayCharacterCard loads the config's NewImagePath for the picture instead of
    /// ChapterImagePath.
    /// </summary>
    public bool isNew;
    /// <summary>
    /// 按钮的选中光效或其他表现
    /// </summary>
    public Animator selectFrame;

    public TMP_Text nameText;

    public TMP_Text progressText;

    public Image progressSlider;

    public DisplayUGUI videoUI;

    public Image picture;

    public Image numberImg;

    /// <summary>
    /// Set by DisplayCharacterCard and later read by PlayCharacterVideo and
    /// OpenStoryLineDetailPanel, so both rely on a prior DisplayCharacterCard call.
    /// </summary>
    private CharacterCardCfg cfg;

    private Button btn;

    private UIStateExpansion uIState;

    public GameObject lockPanel;

    public GameObject unlockPanel;


    /// <summary>
    /// Copy of the isUnlock flag from the last DisplayCharacterCard call; the click handler does
    /// nothing while it is false.
    /// </summary>
    private bool unlockedChapter;

    private void Start()
    {
        btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(OpenStoryLineDetailPanel);

        uIState = GetComponent<UIStateExpansion>();
        uIState.OnUIStateChange += OnUIStateChange; // 订阅事件
        // Replaces any Animator assigned in the Inspector with the one on this GameObject.
        selectFrame = GetComponent<Animator>();
    }

    public void OnEnable()
    {
        MessageCenter.AddMsgListener("DisplayUIShow", OnDisplayUIShow);
        // Each enable resets the card to the still picture, hiding any video surface left active.
        ShowPicture();
    }

    public void OnDisable()
    {
        // Paired with the listener added in OnEnable, so a disabled card no longer reacts to
        // display messages.
        MessageCenter.RemoveMsgListener("DisplayUIShow", OnDisplayUIShow);
    }

    /// <summary>
    /// Logs as an error each key of the first dictionary that the second one lacks.
    /// </summary>
    void PrintExtraEntries(Dictionary<int, UnlockedInfo> dict1, Dictionary<int, PipelineNode> dict2)
    {
        foreach (var entry in dict1)
        {
            if (!dict2.ContainsKey(entry.Key))
            { 
                Debug.LogError(entry.Key);
            }
        }
    }

    public void DisplayCharacterCard(int id, bool isUnlock)
    {
        unlockedChapter = isUnlock;
        if (isUnlock)
        {
            unlockPanel.SetActive(true);
            lockPanel.SetActive(false);
            progressText.gameObject.SetActive(true);
            // 计算关卡解锁百分比,view.nodeDic.Count-1   
            CharacterData view = MonoSingleton<GlobalManager>.Instance.videoManager.characterDataDic[id];
            //这里是-1 是去掉开头关卡entry
            float percent = (view.UnlockedInfoDic.Count-1) * 1f / (view.nodeDic.Count-1);
            // The ratio above subtracts one from both counts to drop the entry node. For example,
            // 4 unlocked out of 7 nodes gives 3/6 = 0.5, which shows as "50%" with the bar half
            // filled. Results above 1 are clamped so the display never passes 100%.
            if (percent>1) percent = 1;
            // F0 rounds to a whole number, so 0.666 becomes "67%".
            progressText.text = string.Format("{0:F0}%",percent*100);
            progressSlider.fillAmount = percent;
        }
        else
        {
            progressText.gameObject.SetActive(false);
            unlockPanel.SetActive(false);
            lockPanel.SetActive(true);
        }

        // The config lookup runs for locked and unlocked cards alike; if none is found, the
        // picture, name and badge keep their previous state.
        cfg = CharacterCardCfgMgr.Instance.GetDataByID(id);
        if (cfg != null)
        {
            if (isNew)
            {
                picture.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.NewImagePath);
            }
            else
            {
                picture.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.ChapterImagePath);
            }

            // The name text key is 15200 plus the config ID, so ID 3 uses key 15203.
            LocalizationMgr.AddTextNotfication(nameText.gameObject, 15200 + cfg.ID);

            if(numberImg!=null)
            {
                // Only config IDs 1 through 8 get a number badge; all others hide it.
                if(cfg.ID>0 && cfg.ID<9)
                {
                    numberImg.gameObject.SetActive(true);
                    // The badge file number comes from the id argument: id itself when the
                    // ConfigLevel_LockPath file exists, otherwise id minus 3, so id 5 loads
                    // Tex_UI_Number_2.png.
                    if (File.Exists(GameConst.ConfigLevel_LockPath))
                    {
                        numberImg.sprite =  MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite($"StoryLinePanel/Character/Tex_UI_Number_{id}.png");
                    }
                    else
                    {
                        numberImg.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite($"StoryLinePanel/Character/Tex_UI_Number_{id-3}.png");
                    }
                    // Resizes the Image to the loaded sprite's pixel size.
                    numberImg.SetNativeSize();
                }
                else
                {
                    numberImg.gameObject.SetActive(false);
                }
            }


        }
    }

    // 当UI状态改变时，这个方法会被调用
    private void OnUIStateChange(UIState state, Transform owner)
    {
        if (state == UIState.Highlight)
        {
            // 处理选中状态
            if (IsInvoking("PlayCharacterVideo"))
            {
                // Cancelling first keeps at most one pending play, so rapid highlight changes
                // restart the 0.5 second delay instead of queuing several videos.
                CancelInvoke("PlayCharacterVideo");
            }
            Invoke("PlayCharacterVideo", 0.5f);
            OnUISelectedChange(true);
        }
        else
        {
            // 处理非选中状态
            if (IsInvoking("PlayCharacterVideo"))
            {
                CancelInvoke("PlayCharacterVideo");
            }
            // Leaving highlight cancels any pending play and switches back to the still picture.
            ShowPicture();
            OnUISelectedChange(false);
        }
    }

    private void PlayCharacterVideo()
    {
        // No video plays unless the ConfigLevel_LockPath file exists.
        if (!File.Exists(GameConst.ConfigLevel_LockPath))
        {
            return;
        }
        // The delayed call may fire after the card was hidden, so the video plays only while the
        // card is active in the hierarchy.
        if (gameObject.activeInHierarchy)
            MediaPlayerManager.Instance.PlayVideo(cfg.ChapterVideoPath, videoUI, true, 0, MediaPlayerShowType.Fixed);
    }

    /// <summary>
    /// 当能显示画面的时候隐藏图片
    /// </summary>
    /// <param name="obj"></param>
    private void OnDisplayUIShow(object[] obj)
    {
        // The message's first element is the DisplayUGUI that began showing; surfaces belonging to
        // other cards are ignored.
        if ((DisplayUGUI)obj[0] != videoUI)
        {
            return;
        }
        picture.gameObject.SetActive(false);

        // If highlight was lost before the video appeared, the picture is restored at once.
        if (uIState.state != UIState.Highlight)
        {
            ShowPicture();
        }
    }

    private void OnUISelectedChange(bool isHighlight)
    {
        // Sets the Animator bool parameter "Highlight".
        selectFrame.SetBool("Highlight", isHighlight);
    }

    private void OpenStoryLineDetailPanel()
    {
        if (!unlockedChapter)
        {
            return;
        }
        // Closes the story-line panel before showing the detail panel, passing this card's config
        // as its argument.
        UIManager.Instance.CloseOrReturnUIForms(UIConst.StoryLinePanel);
        UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel,cfg);
    }

    private void ShowVideo()
    {
        videoUI.gameObject.SetActive(true);
        picture.gameObject.SetActive(false);
    }

    private void ShowPicture()
    {
        videoUI.gameObject.SetActive(false);
        picture.gameObject.SetActive(true);
    }
}
