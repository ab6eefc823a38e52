/*
 * Fills the phone's memorandum list with one row per task config. It reuses the child rows already
 * under content and clones the row template only when there are more tasks than rows. Rows left
 * over from a longer earlier list stay hidden. The return button goes back to the main view
 * through the PhoneViewPanel given to InitData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhoneMemorandumContent : MonoBehaviour
{
    public Button returnBtn;
    public Transform content;
    public Transform AddressbookItem;
    private PhoneViewPanel _phoneViewPanel;
    List<TaskCfg> data = new List<TaskCfg>();
    void Awake()
    {
        returnBtn.onClick.AddListener(OnClickReturnBtn);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData(PhoneViewPanel phoneViewPanel)
    {
        this._phoneViewPanel = phoneViewPanel;
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public void ShowUI()
    {
        data.Clear();
        gameObject.SetActive(true);
        _ = GlobalManager.Instance.videoManager.characterDataDic;
        foreach (TaskCfg task in TaskCfgMgr.Instance.Dict.Values)
        {
            data.Add(task);
        }


        // Hides every row first so that only the first data.Count rows end up visible; for
        // example, 5 rows and 3 tasks leaves rows 3 and 4 hidden.
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < data.Count; i++)
        {
            Transform task;
            if (i < content.childCount)
            {
                task = content.GetChild(i);
            }
            else
            {
                task = Instantiate(AddressbookItem, content);
            }

            task.Find("Finish").gameObject.SetActive(false);
            // The character id is the clip id divided by 100000 using integer division, so a clip
            // id of 1200345 gives 12.
            task.Find("Name").GetComponent<TMPro.TextMeshProUGUI>().text = PhoneCharacterInfoCfgMgr.Instance.GetDataByID(data[i].MovieClipID / 100000).Name;
            task.Find("Des").GetComponent<Text>().text = data[i].Describe;
            // A Type of 1 labels the row as a main quest; any other value labels it as a side
            // quest.
            task.Find("Des/Type").GetComponent<Text>().text = data[i].Type == 1 ? "(主线任务)" : "(支线任务)";
            task.gameObject.SetActive(true);
            // Clearing first stops a reused row from gaining one more listener on every ShowUI
            // call.
            task.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
            task.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {

            }
           );
        }
    }

    /// <summary>
    /// 点击返回
    /// </summary>
    private void OnClickReturnBtn()
    {
        _phoneViewPanel.ShowMainContent();
        gameObject.SetActive(false);

    }
}
