/*
 * Reply prompt for one moment. Show binds the comment text, the owning item and a callback. The
 * reply button appends the moment's ID to the "Monent" save string, invokes the callback with type
 * 1 and closes. Tapping the background only closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class ReplyContain : MonoBehaviour
{
    public TMPro.TMP_Text replyTex;
    public Button replyBtn;
    public Button bg;
    
    private MonentItem _monentItem;
    public Action<int, PhoneCharacterMomentCfg> call;
    PhoneCharacterMomentCfg phoneCharacterMomentCfg;

    private void Start()
    {
        replyBtn.onClick.AddListener(OnClickReplyBtn);
        bg.onClick.AddListener(OnClickBg);
    }
    
    public void Show(MonentItem monentItem, PhoneCharacterMomentCfg cfg, Action<int, PhoneCharacterMomentCfg> _call)
    {
        _monentItem = monentItem;
        LocalizationMgr.AddTextNotfication(replyTex.gameObject, cfg.CommentLID);
        gameObject.SetActive(true);
        phoneCharacterMomentCfg = cfg;
        call = _call;
    }

    private void OnClickReplyBtn()
    {
        // The saved value starts from "0" and grows by "-ID" on each reply. Example: replying to
        // moments 12 and then 15 saves "0-12" and then "0-12-15".
        string saveStr = "0";
        if (ES3.KeyExists("Monent"))
        {
            saveStr = ES3.Load<string>("Monent");
        }
                
        saveStr += "-" + phoneCharacterMomentCfg.ID;
                
        ES3.Save("Monent", saveStr);
                
                
                
        // The callback runs before the prompt hides and before the item's canComment is cleared.
        call(1, phoneCharacterMomentCfg);
        gameObject.SetActive(false);
        _monentItem.canComment = false;
        
    }

    private void OnClickBg()
    {
        gameObject.SetActive(false);
    }
}
