/*
 * Shows one character's story-line map in a pop-up, with a progress bar of unlocked nodes and four
 * milestone markers. Display reads a character config and an optional phone flag from its
 * arguments, passes the IDs to the StoryLineStruct map, then fills the bar and places the markers.
 * Closing by button or Escape returns to StoryLinePanel unless the panel was opened in phone mode.
 */
using SUIFW;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

//玩剧情跳转显示的人物详细面板
public class StoryLineDetailPanel : BaseUIForms {
    public Button close;
    public Button posButton;
    public StoryLineStruct storyPointObj;

    public Image progressBar;
    public GameObject progressbarPoint; //进度条告诉解锁的点

    private int StorylineID;
    private int characterID;
    /// <summary>
    /// Set only when Display gets a second argument, so otherwise it keeps the value from the
    /// previous opening.
    /// </summary>
    public bool isPhone = false;

    public override void OnUpdate() {
        base.OnUpdate();
        if (Input.GetKeyUp(KeyCode.Escape)) {
            UIManager.Instance.CloseOrReturnUIForms(UIConst.StoryLineDetailPanel);
            if (!isPhone)
                UIManager.Instance.ShowUIForms(UIConst.StoryLinePanel);
        }
    }
    private void Awake() {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Translucence;
        close.onClick.AddListener(delegate {
            UIManager.Instance.CloseOrReturnUIForms(UIConst.StoryLineDetailPanel);
            if (!isPhone)
                UIManager.Instance.ShowUIForms(UIConst.StoryLinePanel);
        });
        posButton.onClick.AddListener(OnClickPosButton);
        progressbarPoint.SetActive(false);
    }

    public override void Display(params object[] list) {
        base.Display(list);
        // With no arguments, the IDs from the previous opening are reused.
        if (list.Length > 0) {
            CharacterCardCfg cfg = (CharacterCardCfg) list[0];
            if (cfg != null) {
                StorylineID = cfg.StorylineID;
                characterID = cfg.ID;
            }
        }

        if (list.Length > 1) {
            isPhone = (bool) list[1];
        }

        storyPointObj.ShowUI(characterID, StorylineID);
        ShowProgressBar();

        ShowReward(characterID);
    }

    private void ShowProgressBar() {
        CharacterData cd = MonoSingleton<GlobalManager>.Instance.videoManager.characterDataDic[characterID];
        // Fraction of the character's nodes that are unlocked; for example, 3 unlocked out of 12
        // nodes fills a quarter of the bar.
        progressBar.fillAmount = (float) cd.UnlockedInfoDic.Count / (float) cd.nodeDic.Count;
    }

    private void ShowReward(int characterID) {
        CharacterCardCfg cfg = CharacterCardCfgMgr.Instance.GetDataByID(characterID);
        // All markers are hidden first, so only the four placed below stay visible.
        for (int i = 0; i < progressBar.transform.childCount; i++) {
            progressBar.transform.GetChild(i).gameObject.SetActive(false);
        }

        //进度条添加 
        for (int i = 0; i < 4; i++) {
            //显示解锁情况，调用数值设置好。 
            GameObject obj;
            if (i < progressBar.transform.childCount) {
                obj = progressBar.transform.GetChild(i).gameObject;
            } else {
                // Missing markers are copied from the template, which Awake hides, so each copy is
                // activated below.
                obj = Object.Instantiate(progressbarPoint, progressBar.transform);
            }

            //设置坐标
            float x = cfg.Progressbar[i] * progressBar.gameObject.GetComponent<RectTransform>().rect.width;
            // Each Progressbar entry is scaled by the bar width: 0.5 on an 800-wide bar puts the
            // marker at x = 400.
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0);
            obj.SetActive(true);
            obj.transform.Find("Number%").gameObject.SetActive(true);
            obj.transform.Find("Number%").GetComponent<TMP_Text>().text = ((i + 1) * 25) + "%";
        }
    }

    void OnClickPosButton() {
        storyPointObj.SetNodeToScreenCenter();
    }
}
