/*
 * A recycled row in the moments list that shows one PhoneCharacterMomentCfg, with its signature,
 * an optional image, a like button and replies. Liked moment IDs are saved through Easy Save under
 * "Zan" as a string joined by '-'. Replied IDs are read from "Monent" in the same format. Both
 * lists start from "0" when the key is absent. Init restores the like mark and, for replied
 * moments, recreates two reply objects. A reply goes through ReplyContain, which is given
 * CreateReplyObj. Height changes resize the row and then send a message so the list can
 * reposition.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MonentItem : RecyclingListViewItem
{
    /// <summary>
    /// 签名
    /// </summary>
    public TMP_Text signature;
    /// <summary>
    /// 时间
    /// </summary>
    public TMP_Text time;
    /// <summary>
    /// 按钮
    /// </summary>
    public Button phoneItemBtn;
    /// <summary>
    /// icon
    /// </summary>
    public Image ImgPath;
    /// <summary>
    /// 赞
    /// </summary>
    public Button likeBtn;
    /// <summary>
    /// 回复
    /// </summary>
    public Button replyBtn;
    /// <summary>
    /// 回复内容
    /// </summary>
    public GameObject replyContain;
    /// <summary>
    /// 回复预制体
    /// </summary>
    public GameObject replyObj;

    int coinCount;
    /// <summary>
    /// 是否可以开启回复、点赞的状态判定
    /// </summary>
    public bool canComment=true;
    /// <summary>
    /// This becomes false once the moment is liked, whether by a saved like found in Init or by a
    /// click.
    /// </summary>
    public bool canLike=true;

    /// <summary>
    /// 配表
    /// </summary>
    PhoneCharacterMomentCfg phoneCharacterMomentCfg;

    void Start()
    {
        phoneItemBtn.onClick.AddListener(OnClickPhoneItemBtn);
        likeBtn.onClick.AddListener(OnClickLikeBtn);
        replyBtn.onClick.AddListener(OnClickReplyBtn);
    }

    /// <summary>
    /// 刷新背景自适应
    /// </summary>
    void RefreshItemHeight()
    {
        // The canvases are flushed and "par" is rebuilt first, so its height reflects the current
        // text and replies before it is read.
        Canvas.ForceUpdateCanvases();
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.Find("par") as RectTransform);

        // The row height is the content height plus 50, with the width kept; for example, a "par"
        // height of 300 gives a 350 row.
        var targetHeight = transform.Find("par").gameObject.GetComponent<RectTransform>().rect.height + 50;
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, targetHeight);
        Canvas.ForceUpdateCanvases();
        //刷新List的位置。让条目居中
        MessageCenter.SendMessage("RefreshMomentItemHeight");
    }

    public void Init(PhoneCharacterMomentCfg cfg)
    {
        // Rows are recycled, so reply objects left from an earlier moment are hidden and destroyed
        // first; the reply template, if it sits in the row, is only hidden.
        foreach (var item in GetComponentsInChildren<ReplyObj>())
        {
            item.gameObject.SetActive(false);
            if (item.gameObject != replyObj) Destroy(item.gameObject);
        }

        LocalizationMgr.AddTextNotfication(signature.gameObject,cfg.SignatureLID);

        // An empty image path hides the image's parent, so no empty frame shows.
        if (cfg.ImgPath!="")
        {
            ImgPath.transform.parent.gameObject.SetActive(true);
            ImgPath.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.ImgPath);    
        }
        else
        {
            ImgPath.transform.parent.gameObject.SetActive(false);
        }

        //记录配表
        phoneCharacterMomentCfg = cfg; 
        //刷新点赞
        string zan = "0";
        if (ES3.KeyExists("Zan"))
        {
            zan = ES3.Load<string>("Zan");
        }
        // For example, "0-12-7" parses to [0, 12, 7], so moment 12 shows as liked; every segment
        // must be an integer for int.Parse.
        string[] array = zan.Split(new char[] { '-' });
        int[] numbers = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(array, int.Parse));      
        if (System.Linq.Enumerable.Contains<int>(numbers, cfg.ID))
        {
            likeBtn.transform.GetChild(0).gameObject.SetActive(true);
            canLike = false;
        }
        else
        {
            likeBtn.transform.GetChild(0).gameObject.SetActive(false);
            canLike = true;
        }
        //刷新回复
        string reply = "0";
        if (ES3.KeyExists("Monent"))
        {
            reply = ES3.Load<string>("Monent");
        }
        string[] replyArray = reply.Split(new char[] { '-' });
        int[] replyNumbers = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(replyArray, int.Parse));
        if (System.Linq.Enumerable.Contains<int>(replyNumbers, cfg.ID))
        {
            // A replied moment gets both reply types rebuilt, and CreateReplyObj passes
            // RefreshItemHeight to each ReplyObj.
            CreateReplyObj(1,cfg);
            CreateReplyObj(2, cfg);
            canComment = false;
        }
        else
        {
            canComment = true;
            // With no replies, the height is refreshed here directly.
            RefreshItemHeight();
        }
        //隐藏评论屏幕
        replyContain.gameObject.SetActive(false);
    }

    void OnClickPhoneItemBtn()
    {
      
    }

    void OnClickLikeBtn()
    {
        if (canLike)
        {
            canLike = false;
            string zan = "0";
            if (ES3.KeyExists("Zan"))
            {
                zan = ES3.Load<string>("Zan");
            }
            // For example, "0-12" becomes "0-12-7" for moment 7.
            zan = zan + "-" + phoneCharacterMomentCfg.ID.ToString();
            ES3.Save("Zan", zan);
            likeBtn.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    void OnClickReplyBtn()
    {
        if (canComment)
        {
            // CreateReplyObj is passed as the callback, so a reply made there is added to this
            // row.
            replyContain.GetComponent<ReplyContain>().Show(this,phoneCharacterMomentCfg, CreateReplyObj);
        }
    }

    void CreateReplyObj(int type,PhoneCharacterMomentCfg cfg)
    {
        // The copy is parented under "par" so its size counts in the measured height; canComment
        // is then cleared, so a moment takes replies only once.
        Instantiate(replyObj, transform.Find("par")).GetComponent<ReplyObj>().Show(type, cfg,RefreshItemHeight);
        //关闭回复
        canComment = false;
    }
}
