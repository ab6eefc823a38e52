/*
 * Queued popup dialog: any sender posts a MessageBoxData on MessageBoxPanel_Show, and the panel
 * queues it and shows one entry at a time. Each OK or Cancel click runs that entry's callback and
 * then advances to the next entry. When the queue runs empty, the panel closes itself through
 * UIManager.
 */
using System;
using System.Collections.Generic;
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxData
{
    public string title;
    public string text_content;
    public string text_Ok;
    public string text_No;
    public Action<MessageBoxData> OnClickOK = null;
    public Action<MessageBoxData> OnClickCancel = null;

    public object param1;
    public object param2;
    public Func<MessageBoxData, bool> checkShow = null;

    /// <summary>
    /// Field-by-field equality: strings compare by value, delegates by target and method, and the
    /// two params by reference; ShowMessageBox relies on this to drop repeat requests.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        MessageBoxData other = obj as MessageBoxData;
        if (other == null)
        {
            return false;
        }

        if (other.text_content == text_content && other.OnClickCancel == OnClickCancel && other.checkShow == checkShow
            && other.OnClickOK == OnClickOK && other.param1 == param1 && other.param2 == param2 && other.title == title
            && other.text_Ok == text_Ok && other.text_No == text_No)
        {
            return true;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

public class MessageBoxPanel : BaseUIForms
{
    public Button OKBtn;
    public Button CancelBtn;
    public TextMeshProUGUI content;
    public TextMeshProUGUI title;
    public TextMeshProUGUI text_Ok;
    public TextMeshProUGUI text_No;
    /// <summary>
    /// Pending entries only; the entry in curShowData has already been dequeued.
    /// </summary>
    public Queue<MessageBoxData> datas = new Queue<MessageBoxData>();

    private MessageBoxData curShowData = null;

    private void Awake()
    {
        Debug.Log("MessageboxPanel");
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Translucence;
        RegisterMessage();
        OKBtn.onClick.AddListener(OnClickOkBtn);
        CancelBtn.onClick.AddListener(OnClickCancelBtn);
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
    }

    public void OnClickCancelBtn()
    {
        if (curShowData != null && curShowData.OnClickCancel != null)
        {
            curShowData.OnClickCancel(curShowData);
        }

        TryShowNextData();
    }

    public void OnClickOkBtn()
    {
        if (curShowData != null && curShowData.OnClickOK != null)
        {
            curShowData.OnClickOK(curShowData);
        }

        TryShowNextData();
    }

    public void RegisterMessage()
    {
        MessageCenter.AddMsgListener("MessageBoxPanel_Show", ShowMessageBox);
    }

    public void UnregisterMessage()
    {
        MessageCenter.RemoveMsgListener("MessageBoxPanel_Show", ShowMessageBox);
    }

    private void OnDestroy()
    {
        UnregisterMessage();
    }

    /// <summary>
    /// Dequeues until an entry passes its checkShow filter (a null filter always passes), recursing
    /// once per skipped entry. With nothing left, it closes the panel and leaves curShowData at the
    /// last shown entry.
    /// </summary>
    public void TryShowNextData()
    {
        if (datas.Count <= 0)
        {
            UIManager.Instance.CloseOrReturnUIForms("MessageBoxPanel");
            return;
        }

        MessageBoxData data = datas.Dequeue();
        if (data.checkShow != null && !data.checkShow(data))
        {
            TryShowNextData();
            return;
        }

        curShowData = data;
        RefreshMessageBox();
    }

    public void RefreshMessageBox()
    {
        if (curShowData == null)
        {
            return;
        }

        title.text = curShowData.title;
        content.text = curShowData.text_content;

        // An empty or null label leaves the button text from the previous entry, or from the
        // prefab, in place rather than clearing it.
        if (!string.IsNullOrEmpty(curShowData.text_Ok))
        {
            text_Ok.text = curShowData.text_Ok;
        }

        if (!string.IsNullOrEmpty(curShowData.text_No))
        {
            text_No.text = curShowData.text_No;
        }
    }

    public void ShowMessageBox(params object[] kv)
    {
        var data = kv[0] as MessageBoxData;
        if (data == null)
        {
            return;
        }

        // Equal data already waiting is ignored, but an entry equal to the one on screen is still
        // queued, because that one is no longer in the queue.
        if (datas.Contains(data))
        {
            return;
        }

        datas.Enqueue(data);
        // If the panel is already open, the entry waits for a button click; otherwise the panel
        // opens and immediately shows the queue head.
        if (!isShow)
        {
            UIManager.Instance.ShowUIForms("MessageBoxPanel");
            TryShowNextData();
        }
    }
}
