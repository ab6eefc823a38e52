using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Address-book page of the phone: one row per contact, in the contact list's order (by Order,
/// without 9 and 10). A row opens the contact list at that contact. Rows are reused from content's
/// children and cloned from AddressbookItem when more are needed.
/// </summary>
public class PhoneAddressbookContent : MonoBehaviour
{
    public Button returnBtn;
    public Transform content;
    public Transform AddressbookItem;
    private PhoneViewPanel _phoneViewPanel;

    void Awake()
    {
        returnBtn.onClick.AddListener(() =>
        {
            _phoneViewPanel.ShowMainContent();
            gameObject.SetActive(false);
        });
    }

    public void InitData(PhoneViewPanel phoneViewPanel)
    {
        _phoneViewPanel = phoneViewPanel;
    }

    public void ShowUI()
    {
        gameObject.SetActive(true);
        List<PhoneCharacterInfoCfg> data = PhoneCharacterInfoCfgMgr.Instance.Dict.Values
            .Where(p => p.ID != 9 && p.ID != 10).OrderBy(p => p.Order).ToList();
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < data.Count; i++)
        {
            Transform row = i < content.childCount ? content.GetChild(i) : Instantiate(AddressbookItem, content);
            LocalizationMgr.AddTextNotfication(row.Find("Name").gameObject, data[i].NameLanguageID);
            row.gameObject.SetActive(true);
            int index = i;
            Button button = row.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                _phoneViewPanel.curSelectCharacter = index;
                _phoneViewPanel.ShowPhonePanel();
            });
        }
    }
}
