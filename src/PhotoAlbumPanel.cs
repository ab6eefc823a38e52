/*
 * Builds the character button rows once in Start, then on each Display re-initialises every pooled
 * button and animates one affection bar per character. The button lookup lives in itemPools,
 * filled in Start and reused on every later Display. While the panel is enabled, the
 * "OnClickAlbumCharacterBtn" message opens ArchivesCharacterPanel with the clicked character's id.
 * Back closes this popup, and switch opens PhotoAlbumDetailPanel.
 */
using SUIFW;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PhotoAlbumPanel : BaseUIForms
{
    /// <summary>
    /// Keyed by the character config ID, so Display can call Init with the matching ID for each
    /// button.
    /// </summary>
    public Dictionary<int, AlubmCharacterItem> itemPools = new Dictionary<int, AlubmCharacterItem>();
    /// <summary>
    /// 返回
    /// </summary>
    public Button backBtn;
    /// <summary>
    /// 右侧图标界面
    /// </summary>
    public Transform characterBtnContent1;
    public Transform characterBtnContent2;
    /// <summary>
    /// 图标按钮
    /// </summary>
    public GameObject characterPrefab;

    /// <summary>
    /// 视频墙图标
    /// </summary>
    public Button switchBtn;
    /// <summary>
    /// 爱心
    /// </summary>
    public List<Image> loveImages;
    /// <summary>
    /// 爱心进度
    /// </summary>
    public List<TextMeshProUGUI> loveValueTxts;


    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Translucence;
        backBtn.onClick.AddListener(OnBackClick);
        switchBtn.onClick.AddListener(OnSwitchClick);


    }

    private void Start()
    {
        int i = 0;
        foreach (var item in CharacterCardCfgMgr.Instance.Dict.Values)
        {
            // The first five config entries go into characterBtnContent1 and every later entry
            // goes into characterBtnContent2.
            Transform parent = i < 5 ? characterBtnContent1 : characterBtnContent2;
            GameObject go = Instantiate(characterPrefab, parent);
            AlubmCharacterItem characterItem = go.GetComponent<AlubmCharacterItem>();
            itemPools.Add(item.ID, characterItem);
            characterItem.Init(item.ID);
            // The x offset is the column index (i % 5) times the item width plus a 36.5 gap; for
            // example, a width of 100 at i = 7 gives 2 * 136.5 = 273.
            go.transform.localPosition = new Vector3((i % 5) * (go.GetComponent<RectTransform>().sizeDelta.x + 36.5f), 0.0f, 0.0f);
            // Each new item is moved ahead of the earlier ones in sibling order, so later items
            // draw behind earlier ones.
            go.transform.SetAsFirstSibling();
            i++;

        }
        // The template is hidden only after the loop, so the clones are created while it is active
        // and start out visible.
        characterPrefab.SetActive(false);
    }

    private void OnEnable()
    {
        MessageCenter.AddMsgListener("OnClickAlbumCharacterBtn", OnClickAlbumCharacterBtn);       
    }

    private void OnDisable()
    {
        MessageCenter.RemoveMsgListener("OnClickAlbumCharacterBtn", OnClickAlbumCharacterBtn);
    }


    public override void Display(params object[] list)
    {
        base.Display(list);
        foreach (var item in itemPools)
        {
            item.Value.Init(item.Key);
        }
        // The bars are restarted from zero on every Display, so the animation replays each time
        // the panel is shown.
        StartCoroutine(ShowLoveValue());   
    }



    /// <summary>
    /// 点击角色按钮
    /// </summary>
    /// <param name="kv"></param>
    private void OnClickAlbumCharacterBtn(object[] kv)
    {
        int cId = (int)kv[0];
        UIManager.Instance.ShowUIForms("ArchivesCharacterPanel", cId);
    }


    #region 点击函数
    /// <summary>
    /// 返回
    /// </summary>
    private void OnBackClick()
    {
        UIManager.Instance.CloseOrReturnUIForms(UIConst.PhotoAlbumPanel);
    }
    /// <summary>
    /// 切换到视频界面
    /// </summary>
    private void OnSwitchClick()
    {
        UIManager.Instance.ShowUIForms("PhotoAlbumDetailPanel");
    }


    private IEnumerator ShowLoveValue() 
    {
        Dictionary<int, CharacterLoveCfg> dic = CharacterLoveCfgMgr.Instance.Dict;
        // Only characters 1 to 4 are animated, read from list indices 0 to 3. They run one after
        // another for 0.5 seconds each, so a later bar keeps its old value until its turn comes.
        for (int characterId = 1; characterId < 5; characterId++)
        {
            loveImages[characterId - 1].fillAmount = 0;
            loveValueTxts[characterId - 1].text = string.Format("{0}%", "0");
            int nowLoveValue = GlobalManager.Instance.videoManager.GetLoveById(characterId);
            int totalLoveValue = 0;
            // The total is the sum of LoveValue over every config row whose CharacterID matches
            // this character.
            foreach (var item in dic.Values)
            {
                if (item.CharacterID == characterId)
                {
                    totalLoveValue += item.LoveValue;
                }
            }
            print(totalLoveValue);
            // Clamp keeps the bar within 0 to 1 even if current affection exceeds the total. If a
            // character has no rows the total is 0: no affection shows 0, any affection infinity
            // before the clamp.
            float fill = nowLoveValue == 0 ? 0f : Mathf.Clamp01((float)nowLoveValue / totalLoveValue);
            float elapsedTime = 0f;
            float startNumber = 0f;
            float duration = 0.5f;
            while (elapsedTime < duration)
            {
                // Unscaled time keeps the bar moving even when Time.timeScale is 0. For example,
                // with 30 of 120 affection the fill is 0.25, and halfway through the text reads
                // floor(12.5) = 12%.
                elapsedTime += Time.unscaledDeltaTime;
                float t = Mathf.Clamp01(elapsedTime / duration);
                float number = Mathf.Lerp(startNumber, fill, t);
                loveImages[characterId - 1].fillAmount = number;
                loveValueTxts[characterId - 1].text = System.Math.Floor(number * 100).ToString() + "%";
                yield return null;
            }
            // Sets the bar and text to the exact final fill after the loop ends.
            loveImages[characterId - 1].fillAmount = fill;
            loveValueTxts[characterId - 1].text = System.Math.Floor(fill * 100).ToString() + "%";
        }        
    }
    #endregion
}
