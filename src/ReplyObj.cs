/*
 * One reply bubble under a moment: the own comment for type 1, or the character's reply for any
 * other type. Show binds the name, text and icon, then resizes the bubble to fit the text and
 * invokes the callback so the parent can lay out again. While enabled, a language refresh rebuilds
 * the composed character name.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class ReplyObj : MonoBehaviour
{
    public Image icon;
    public TMPro.TMP_Text name;
    public TMPro.TMP_Text Reply;

    PhoneCharacterMomentCfg phoneCharacterMomentCfg;

    private Action callback;

    private int _type;

    private PhoneCharacterMomentCfg _cfg;
    public void Show(int type, PhoneCharacterMomentCfg cfg, Action _callback)
    {
        
        gameObject.SetActive(true);
        callback = _callback;
        _type = type;
        _cfg = cfg;
        // Type 1 uses fixed word 10160 and a fixed sprite. Other types compose the character's
        // name plus word 10161, so they register -1, write the text directly, and rely on Refresh
        // to keep it current.
        if (type == 1)
        {
            LocalizationMgr.AddTextNotfication(name.gameObject, 10160);
            LocalizationMgr.AddTextNotfication( Reply.gameObject, cfg.CommentLID);
            icon.sprite =  GlobalManager.Instance.resourceManager.LoadSprite("PhonePanel/qiangzi.png");

        }
        else
        {
            LocalizationMgr.AddTextNotfication(name.gameObject, -1);
            name.text = LocalizationMgr.GetWordByDirect(PhoneCharacterInfoCfgMgr.Instance.GetDataByID(cfg.CharacterId).NameLanguageID) + LocalizationMgr.GetWordByDirect(10161);
            LocalizationMgr.AddTextNotfication(Reply.gameObject, cfg.ReplyLID);
            icon.sprite =  GlobalManager.Instance.resourceManager.LoadSprite(PhoneCharacterInfoCfgMgr.Instance.GetDataByID(cfg.CharacterId).Head);

        }
        
        WaitAndPrint();
    }

    /// <summary>
    /// Forcing a canvas update and layout rebuild makes the text's rect reflect the new string in
    /// this same frame. Height is the rect height minus anchoredPosition.y; example: 80 tall at y
    /// -20 gives 100. The callback is invoked synchronously and must be set.
    /// </summary>
    private void WaitAndPrint() {
        Canvas.ForceUpdateCanvases();
        LayoutRebuilder.ForceRebuildLayoutImmediate(Reply.gameObject.GetComponent<RectTransform>());

        var rectTransform = Reply.gameObject.GetComponent<RectTransform>();
        float height = rectTransform.rect.height- rectTransform.anchoredPosition.y;
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, height );
        callback();
    }

    private void OnEnable()
    {
        LocalizationMgr.Instance.RefreshHander += Refresh;
    }

    private void OnDisable()
    {
        LocalizationMgr.Instance.RefreshHander -= Refresh;
    }
    /// <summary>
    /// Only non-type-1 names are composed in code; _cfg must have been set by Show.
    /// </summary>
    private void Refresh()
    {
        if(_type != 1){
            name.text = LocalizationMgr.GetWordByDirect(PhoneCharacterInfoCfgMgr.Instance.GetDataByID(_cfg.CharacterId).NameLanguageID) + LocalizationMgr.GetWordByDirect(10161);
        }
    }
}
