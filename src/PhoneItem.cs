/*
 * Fills one recycled contact row of the phone list and decides what a tap on its call button does.
 * The ItemData setter binds the texts and cover, and sets the end badges and love or doubt counter
 * from the character's unlocked clips. Init must also run so that the click handler can reach the
 * owning PhoneViewPanel. While enabled, the row follows the localization refresh event to rebuild
 * the strings it formats in code. On confirm, a tap runs a chain of gates before it closes the
 * phone panel and moves the video manager to the next storyline.
 */
using DG.Tweening;
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PhoneItem : RecyclingListViewItem
{
    public TMP_Text name;
    public TMP_Text time;
    public Button phoneItemBtn;
    public Image cover;
    public TMP_Text age;
    public TMP_Text occupation;
    public TMP_Text starSign;
    public TMP_Text signature;

    public GameObject loveInfo;
    public GameObject doubtInfo;
    public GameObject gonglueTxt;
    public GameObject gaobieTxt;

    public CallPopUpPanel callPopup;

    public GameObject phonePanel;
    
    /// <summary>
    /// Set only through ItemData; Refresh and the click lambda both read it, so they assume the
    /// setter has run at least once.
    /// </summary>
    private PhoneCharacterInfoCfg itemData;
    private int coinCount;
    
    
    private PhoneViewPanel _phoneViewPanel;
    /// <summary>
    /// The listener is added once per object lifetime, and the handler reads itemData at click
    /// time, so a reused row acts on whatever data it was last bound to.
    /// </summary>
    private void Start()
    {
        phoneItemBtn.onClick.AddListener(OnClickPhoneItemBtn);
    }
    
    private void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so pooled rows that are switched off stop
        // receiving language refreshes.
        LocalizationMgr.Instance.RefreshHander += Refresh;
    }

    private void OnDisable()
    {
        LocalizationMgr.Instance.RefreshHander -= Refresh;
    }
    /// <summary>
    /// These strings are composed in code rather than bound by one text ID, so they are rebuilt
    /// here on a language change. Example: a title becomes the word for itemData.ID, a space, word
    /// 1320 and a colon. Both titles are rewritten even though only one is shown.
    /// </summary>
    private void Refresh()
    {
        age.text = string.Format(LocalizationMgr.GetWordByDirect(10036), itemData.Age);
        TextMeshProUGUI curContactor = loveInfo.transform.Find("LoveInfoTitle").GetComponent<TextMeshProUGUI>();
        curContactor.text = LocalizationMgr.GetWordByDirect(itemData.ID) + " " + LocalizationMgr.GetWordByDirect(1320) + ":";
        TextMeshProUGUI curContactor1 = doubtInfo.transform.Find("DoubtInfoTitle").GetComponent<TextMeshProUGUI>();
        curContactor1.text = LocalizationMgr.GetWordByDirect(itemData.ID) + " " + LocalizationMgr.GetWordByDirect(1321) + ":";
    }


    /// <summary>
    /// PopulateItem calls this after setting ItemData; the click handler needs the stored panel.
    /// </summary>
    public void Init(PhoneViewPanel phoneViewPanel)
    {
        _phoneViewPanel = phoneViewPanel;
    }
    
    
    public PhoneCharacterInfoCfg ItemData
    {
        get
        {
            return itemData;
        }
        set
        {
            itemData = value;
            
            LocalizationMgr.AddTextNotfication(name.gameObject,itemData.NameLanguageID);
            cover.sprite = GlobalManager.Instance.resourceManager.LoadSprite(itemData.Cover);
            // Age is registered with -1 and then written directly with the formatted age, which
            // Refresh repeats later.
            LocalizationMgr.AddTextNotfication(age.gameObject, -1);
            age.text = string.Format(LocalizationMgr.GetWordByDirect(10036), itemData.Age);
            LocalizationMgr.AddTextNotfication(occupation.gameObject, itemData.OccupationLID);
            LocalizationMgr.AddTextNotfication(starSign.gameObject, itemData.StarSignLID);
            LocalizationMgr.AddTextNotfication(signature.gameObject, itemData.SignatureLID);

            // IDs 1, 11 and 12 skip the end lookup and always hide both badges.
            if (itemData.ID != 1 && itemData.ID != 11 && itemData.ID != 12)
            {
                UnlockedInfo result = null;  // 存储解锁部分信息
                MovieClipCfg resultClipCfg = null ; 
        
                // Keeps the unlocked clip of highest weight among those whose config has a nonzero
                // EndType. Because the test is >=, on equal weights the later one in dictionary
                // order wins. Example: weights 3 (EndType 1) and 5 (EndType 2) select the second,
                // so only gaobieTxt shows. An entry for this ID must exist in characterDataDic.
                foreach (var unlockedInfo in GlobalManager.Instance.videoManager.characterDataDic[itemData.ID].UnlockedInfoDic.Values)
                {
                    var curClipCfg = MovieClipCfgMgr.Instance.GetDataByID((int)unlockedInfo.id);
                    if (curClipCfg != null && curClipCfg.EndType != 0)
                    {
                        if (result == null || unlockedInfo.weight >= result.weight) 
                        {
                            result = unlockedInfo;
                            resultClipCfg = curClipCfg;
                        }
                    }
                }
        
                // EndType 1 shows gonglueTxt and 2 shows gaobieTxt; any other value, or no
                // qualifying clip, leaves both hidden.
                if (resultClipCfg != null)
                {
                    gonglueTxt.SetActive(resultClipCfg.EndType == 1);
                    gaobieTxt.SetActive(resultClipCfg.EndType == 2);
                }
                else
                {
                    gonglueTxt.SetActive(false);
                    gaobieTxt.SetActive(false);
                }
            }
            else
            {
                gonglueTxt.SetActive(false);
                gaobieTxt.SetActive(false);
            }
            
            // Re-enabled on every bind because row objects are reused between characters.
            phoneItemBtn.gameObject.SetActive(true);
            
            // There are three layouts: ID 1 shows the doubt count, 11 and 12 show neither counter,
            // and every other ID shows its love count. Refresh then fills the titles, which the 11
            // and 12 branch does not need.
            if(itemData.ID == 1)
            {
                loveInfo.gameObject.SetActive(false);
                doubtInfo.gameObject.SetActive(true);
                TextMeshProUGUI curContactor = doubtInfo.transform.Find("DoubtInfoTitle/num").GetComponent<TextMeshProUGUI>();
                curContactor.text = GlobalManager.Instance.videoManager.GetDoubt().ToString();
                Refresh();
            }
            else if(itemData.ID == 11 || itemData.ID == 12)
            {
                loveInfo.gameObject.SetActive(false);
                doubtInfo.gameObject.SetActive(false);
            }
            else
            {
                loveInfo.gameObject.SetActive(true);
                doubtInfo.gameObject.SetActive(false);
                TextMeshProUGUI curContactor = loveInfo.transform.Find("LoveInfoTitle/num").GetComponent<TextMeshProUGUI>();
                curContactor.text = GlobalManager.Instance.videoManager.GetLoveById(itemData.ID).ToString();
                Refresh();
            }
        }
    }

    /// <summary>
    /// The row's content is hidden while the popup is up. The cancel path and every failing gate on
    /// confirm show it again; only the success path closes the whole PhoneViewPanel instead.
    /// </summary>
    private void OnClickPhoneItemBtn()
    {
        // 没打开前不许拨打
        if(!_phoneViewPanel.isCanCall)
        {
            UIManager.Instance.ShowTipText(14002);
            return;
        }
        
        _phoneViewPanel.ShowPhoneContentParent(false);
        callPopup.Show(() => 
        {
            // The default target is the row's own storyline; only ID 1 replaces it below.
            int nextMovieLineID = itemData.StorylineID;

            if (itemData.ID == 11 || itemData.ID == 12)
            {
                UIManager.Instance.ShowTipText(14003);
                _phoneViewPanel.ShowPhoneContentParent(true);
                return;
            }
            
            var charactorDataDic = GlobalManager.Instance.videoManager.characterDataDic;
            // A still-locked character cannot be called while any other character apart from ID 1
            // is unlocked and not ended. The tip names the first such character found.
            if (charactorDataDic.ContainsKey(itemData.ID) && !charactorDataDic[itemData.ID].isUnlocked)
            {
                foreach (var charactor in charactorDataDic.Values)
                {
                    if (charactor.characterID != 1 && charactor.isUnlocked && !charactor.isEnd)
                    {
                        UIManager.Instance.ShowTipText(string.Format(LocalizationMgr.GetWordByDirect(15079), LocalizationMgr.GetWordByDirect(CharacterCardCfgMgr.Instance.GetDataByID(charactor.characterID).NameLID)));
                        _phoneViewPanel.ShowPhoneContentParent(true);
                        return;
                    }
                }
            }

            // ID 8 also requires character 2's data to be ended; an entry for character 2 must
            // exist.
            if (itemData.ID == 8 && !GlobalManager.Instance.videoManager.characterDataDic[2].isEnd)
            {
                UIManager.Instance.ShowTipText(14004);
                _phoneViewPanel.ShowPhoneContentParent(true);
                return;
            }

           
            if (itemData.ID == 1)
            {
                // A non-null result supplies the LinkId to jump to; null blocks the call with the
                // same tip as the ID 8 gate.
                var curOtherPhoneCfg = GlobalManager.Instance.videoManager.IsCallingAllowed();
                if (curOtherPhoneCfg != null)
                {
                    nextMovieLineID = curOtherPhoneCfg.LinkId;
                }
                else
                {
                    UIManager.Instance.ShowTipText(14004);
                    _phoneViewPanel.ShowPhoneContentParent(true);
                    return;
                }
                
            }

            // The panel closes before PhoneLineNext moves from the current video to the chosen
            // storyline.
            UIManager.Instance.CloseOrReturnUIForms("PhoneViewPanel");
            GlobalManager.Instance.videoManager.PhoneLineNext(GlobalManager.Instance.videoManager.curVideoId, nextMovieLineID);
        }, () =>
        {
            _phoneViewPanel.ShowPhoneContentParent(true);
        });
    }

}
