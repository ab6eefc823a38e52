/*
 * Shows one movie clip as a node on the story line. DisplayCharacterCard fills it from the clip
 * config and the character's unlock data, choosing a locked state, an ending marker, a mini game
 * icon, a cover image or a placeholder circle. Highlight and normal events from UIStateExpansion
 * scale the node up or back with DOTween. Clicking an unlocked clip closes the detail and phone
 * panels and enters the clip through the video manager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.Events;
using SUIFW;

public class StoryPoint : MonoBehaviour
{
    /// <summary>
    /// Set by DisplayCharacterCard and read again when the node is clicked.
    /// </summary>
    MovieClipCfg cfg;
    public GameObject detailObj;
    public GameObject circleObj;
    //当前已经开启的话的右上角是否有箭头
    public GameObject posIconObj;
    public GameObject posFrameObj;

    public int Id;
    public Image characterImage;
    public Image mask;
    public TMP_Text title;
    public GameObject highLightPoint;
    public Button btn;

    public GameObject charapterEnd;
    public GameObject end;
    public GameObject happyEnd;
    public GameObject badEnd;
    //玩小游戏死亡
    public GameObject dieEnd;

    public Image miniGameIcon;

    public GameObject lockObj;
    public GameObject unLockObj;

    private CharacterData characterData;
    Vector3 oriScale;
    UIStateExpansion uiExpansion;

    void Awake()
    {
        // Expects a UIStateExpansion on the same object; the scale captured here is the base for
        // both tweens.
        uiExpansion = gameObject.GetComponent<UIStateExpansion>();
        uiExpansion.OnUIStateChange += OnUIStateChange;

        oriScale = transform.localScale;
    }

    private void OnUIStateChange(UIState state, Transform owner)
    {
        switch (state)
        {
            case UIState.Highlight:
                ChooseBtnHightlightedState();
                break;
            case UIState.Normal:
                ChooseBtnNormalState();
                break;
        }
    }

    private void ChooseBtnNormalState()
    {
        // SetUpdate(true) runs the 0.3 second tween on unscaled time, so it still plays when
        // Time.timeScale is 0.
        transform.DOScale(oriScale, 0.3f).SetUpdate(true);

    }

    private void ChooseBtnHightlightedState()
    {
        // A base scale of 1 grows to 1.2 on highlight.
        transform.DOScale(oriScale * 1.2f, 0.3f).SetUpdate(true);
    }

    void OpenStoryLineDetailPanel()
    {
        UIManager.Instance.CloseOrReturnUIForms(UIConst.StoryLineDetailPanel);
        UIManager.Instance.CloseOrReturnUIForms("PhoneViewPanel");
        GlobalManager.Instance.videoManager.EnterGame(cfg.ID);
    }

    public void DisplayCharacterCard(CharacterData _characterData,int id)
    {
        characterData = _characterData;
        cfg = MovieClipCfgMgr.Instance.GetDataByID(id);
        // An unknown ID returns before anything is touched, so the node stays as it was last
        // shown.
        if (cfg == null)
            return;

        // Clips the character has not unlocked show only the lock object and stop here.
        if (!characterData.UnlockedInfoDic.ContainsKey(id))
        {
            unLockObj.SetActive(false);
            lockObj.SetActive(true);
            return;
        }
        else
        {
            unLockObj.SetActive(true);
            lockObj.SetActive(false);
        }

        // Ending clips, and clip 600406, hide the detail and circle and show one marker chosen by
        // IsEnding: 1 chapter end, 2 bad, 3 to 6 happy, 7 end, 8 die.
        if (cfg.IsEnding != 0 || cfg.ID == 600406)
        {
            detailObj.SetActive(false);
            circleObj.SetActive(false);
            charapterEnd.SetActive(cfg.IsEnding==1);
            badEnd.SetActive(cfg.IsEnding == 2);
            happyEnd.SetActive(cfg.IsEnding> 2&&cfg.IsEnding <7);
            end.SetActive(cfg.IsEnding == 7);
            dieEnd.SetActive(cfg.IsEnding == 8);
            miniGameIcon.gameObject.SetActive(false);
            // A pooled point may carry another clip's title and click: an ending has neither.
            LocalizationMgr.AddTextNotfication(title.gameObject, -1);
            title.text = "";
            btn.onClick.RemoveListener(OpenStoryLineDetailPanel);
            return;
        }
        else
        {
            charapterEnd.SetActive(false);
            badEnd.SetActive(false);
            happyEnd.SetActive(false);
            end.SetActive(false);
            // Only IsEnding 0 reaches this branch, so all ending markers end up hidden.
            dieEnd.SetActive(cfg.IsEnding == 8);
        }
        gameObject.SetActive(true);
        
        LocalizationMgr.AddTextNotfication(title.gameObject, cfg.DescLanguageID);

        //显示小游戏图标
        if (cfg.MiniGameId != 0)
        {
            // A mini game clip shows the mini game's icon in place of the cover or the
            // placeholder.
            var miniGameCfg = MiniGameCfgMgr.Instance.GetDataByID(cfg.MiniGameId);
            string path = miniGameCfg.IconPath;
            miniGameIcon.sprite = GlobalManager.Instance.resourceManager.LoadSprite(path);
            miniGameIcon.gameObject.SetActive(true);

            detailObj.SetActive(false);
            circleObj.SetActive(false);
        }
        else
        {
            miniGameIcon.gameObject.SetActive(false);

            if (!string.IsNullOrEmpty(cfg.Cover))
            {
                detailObj.SetActive(true);
                circleObj.SetActive(false);

                //有封面就显示出来
                characterImage.sprite = GlobalManager.Instance.resourceManager.LoadSprite(cfg.Cover);
                characterImage.SetNativeSize();
                
                // The arrow and the frame mark the clip the character is currently on.
                if(id==characterData.curMovieClipId)
                {
                    posFrameObj.SetActive(true);
                    posIconObj.SetActive(true);
                }
                else
                {
                    posFrameObj.SetActive(false);
                    posIconObj.SetActive(false);
                }
                // Hover scaling is turned on only for nodes that have a cover.
                uiExpansion.enabled = true;
            }
            else
            {
                //没有封面要显示占位
                detailObj.SetActive(false);
                circleObj.SetActive(true);
                uiExpansion.enabled = false;
            }
        }

        //播放过，才开启监听以及不变灰色罩
        UnlockedInfo unlockedInfo = new UnlockedInfo();
        if (characterData.UnlockedInfoDic.TryGetValue(id, out unlockedInfo))
        {
            mask.gameObject.SetActive(false);
            // Removing before adding keeps a reused node from firing the handler twice on one
            // click.
            btn.onClick.RemoveListener(OpenStoryLineDetailPanel);
            btn.onClick.AddListener(OpenStoryLineDetailPanel);
        }
        else
        {
            mask.gameObject.SetActive(true);
        }

        // Every full display starts with the highlight point switched off.
        SetHighLightPoint(false);
    }

    public void SetHighLightPoint(bool isShow)
    {
        highLightPoint.SetActive(isShow);
    }
}
