/*
 * Hosts the contact carousel: a recycling list of phone contacts with previous and next buttons,
 * the moments panel and an optional incoming call. InitData must run before Init, because the
 * scroll and button handlers use the curSelectCharacter field shared on the PhoneViewPanel. Init
 * rebuilds the list, hides moments without animation and may open the incoming call. Each left
 * mouse release checks which row the slider sits on, and reloads the moments when that row has
 * changed. Swipe messages open or close the moments panel.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class PhonePanel : MonoBehaviour
{
    public RecyclingListView scrollList;
    public PhoneMomentPanel MomentPanel;
    public IncomingCallPanel incomingCallPanel;

    public Button returnBtn;
    public Button openMonentBtn;
    public Button lastBtn; 
    public Button nextBtn;
    public TMP_Text coinCount;

    private List<PhoneCharacterInfoCfg> data = new List<PhoneCharacterInfoCfg>();

    /// <summary>
    /// Row whose moments are currently loaded; -1 means none, so the next release always loads.
    /// </summary>
    private int curRow = -1;


    private PhoneViewPanel _phoneViewPanel;
    public void InitData(PhoneViewPanel phoneViewPanel)
    {
        _phoneViewPanel = phoneViewPanel;
    }
    
    public void Init(Action callback, bool isShowCall)
    {
        gameObject.SetActive(true);
        // The feed is rebuilt at the next mouse release, as moments may have unlocked meanwhile.
        curRow = -1;
        // Set before InitScrollView so that rows created when RowCount changes are filled by
        // PopulateItem.
        scrollList.ItemCallback = PopulateItem;
        InitScrollView(0);

        MomentPanel.Hide(false);

        CheckIncomingCall(callback, isShowCall);
    }
    
    void Awake()
    {
        returnBtn.onClick.AddListener(() =>
        {
            _phoneViewPanel.ShowAddressbookContent();
        });    
        
        openMonentBtn.onClick.AddListener(() =>
        {
            if (MomentPanel.isShow)
            {
                MomentPanel.Hide(true);
            }
            else
            {
                MomentPanel.Show();

            }
        });

        lastBtn.onClick.AddListener(() =>
        {
            // Clamped at zero; at 0 a press gives -1, which is reset to 0 before scrolling.
            _phoneViewPanel.curSelectCharacter--;
            if (_phoneViewPanel.curSelectCharacter <= 0)
            {
                _phoneViewPanel.curSelectCharacter = 0;
            }
            scrollList.ScrollToRowImmediately(_phoneViewPanel.curSelectCharacter, RecyclingListView.ScrollPosType.Center);
        });
        
        nextBtn.onClick.AddListener(() =>
        {
            _phoneViewPanel.curSelectCharacter++;

            // Clamped to the last row. Example: with six contacts, 5 becomes 6 and is reset to 5;
            // Mathf.Max keeps 0 when the list is empty.
            if (_phoneViewPanel.curSelectCharacter >= data.Count)
            {
                _phoneViewPanel.curSelectCharacter = Mathf.Max(data.Count - 1, 0);
            }
            scrollList.ScrollToRowImmediately(_phoneViewPanel.curSelectCharacter, RecyclingListView.ScrollPosType.Center);
            
        });

    }

    

    public void OnEnable()
    {
        MessageCenter.AddMsgListener("RefreshPhonePanel", RefreshPhonePanel);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("RefreshPhonePanel", RefreshPhonePanel);
    }

    private void RefreshPhonePanel(object[] kv)
    {
        // kv[0] must be a SwipeDirection. Up always opens the moments; the other three directions
        // only close them, and only when the panel is active.
        SwipeDirection direction = (SwipeDirection)kv[0];
        if (direction == SwipeDirection.Up)
        {
            MomentPanel.Show();
        }
        else if (direction == SwipeDirection.Down)
        {
            if (MomentPanel.gameObject.activeSelf)
            {
                MomentPanel.Hide(true);
            }
        }else if (direction == SwipeDirection.Left)
        {
            if (MomentPanel.gameObject.activeSelf)
            {
                MomentPanel.Hide(true);
            }
        }else if (direction == SwipeDirection.Right)
        {
            if (MomentPanel.gameObject.activeSelf)
            {
                MomentPanel.Hide(true);
            }
        }

    }

    private void InitScrollView(int type)
    {
        // The selection index on PhoneViewPanel is kept, so the list reopens centred on the
        // previously chosen contact.
        data.Clear();
        scrollList.RowCount = 0;
        Dictionary<int, CharacterData> characterDataDic = GlobalManager.Instance.videoManager.characterDataDic;

 

                foreach (var phoneCharacterInfoCfg in PhoneCharacterInfoCfgMgr.Instance.Dict.Values)
                {
                    // 排除 ID 为 9 和 10 的角色
                    if (phoneCharacterInfoCfg.ID == 9 || phoneCharacterInfoCfg.ID == 10)
                    {
                        continue;
                    }
                    data.Add(phoneCharacterInfoCfg);
                }

                // 按 order 排序（升序）
                data = data.OrderBy(p => p.Order).ToList();
        // RowCount is set only after sorting by Order, so row indices match positions in data.
        scrollList.RowCount = data.Count;
        scrollList.ScrollToRowImmediately(_phoneViewPanel.curSelectCharacter, RecyclingListView.ScrollPosType.Center); 
    }

    public void OnMouseUp()
    {
        // The row under the slider is used directly as an index into data.
        int curVisiableRow = scrollList.SliderOverToRow();
        if (curRow != curVisiableRow)
        {
            MomentPanel.Init(data[curVisiableRow].ID);
            curRow = curVisiableRow;
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            OnMouseUp();
        }
    }

    /// <summary>
    /// The cast assumes every row is a PhoneItem. ItemData is set before Init, as the row's bind
    /// expects.
    /// </summary>
    void PopulateItem(RecyclingListViewItem item, int rowIndex)  //关键函数，此方法会传入真实的 cell 对象
    {

        (item as PhoneItem).ItemData = data[rowIndex];
        (item as PhoneItem).Init(_phoneViewPanel);


    }

    private void CheckIncomingCall(Action callback, bool isShowCall)
    {
        // Hidden first so that a call panel from an earlier opening does not linger. It is shown
        // only when requested and IsCallingAllowed returns a config, and callback is handed
        // through unchanged.
        incomingCallPanel.Hide();

        if (isShowCall)
        {
            var curOtherPhoneCfg = GlobalManager.Instance.videoManager.IsCallingAllowed();
            if (curOtherPhoneCfg != null)
            {
                incomingCallPanel.Show(_phoneViewPanel, curOtherPhoneCfg, callback);
            }
        }
    }
}
