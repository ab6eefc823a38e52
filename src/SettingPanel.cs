/*
 * Pop-up that holds the display, voice and controller setting pages and switches between them with
 * three toggles. Each toggle shows the page at its index in panelList and swaps the on and off
 * visuals under its first child. Closing the panel also refreshes the login panel's menu texts if
 * one is in the scene. A reset action clears character data after confirmation.
 */
using SUIFW;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BaseUIForms
{ 
	[Header("返回按钮")]
	public Button backBtn;

	[Header("左边按钮")]
	public Toggle displayToggle;
	public Toggle voiceToggle;
	public Toggle controllerToggle;

	public List<GameObject> panelList = new List<GameObject>();

	private void Awake()
	{
		CurrentUIType.UIForms_Type = UIFormsType.PopUp;
		CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Translucence;
		backBtn.onClick.AddListener(OnClickBackButton);
		
		// The indexes 0, 1 and 2 must match the order of the pages in panelList.
		displayToggle.onValueChanged.AddListener((isOn) => OnToggleOn(0, isOn, displayToggle.transform.GetChild(0)));
		voiceToggle.onValueChanged.AddListener((isOn) => OnToggleOn(1, isOn, voiceToggle.transform.GetChild(0)));
		controllerToggle.onValueChanged.AddListener((isOn) => OnToggleOn(2, isOn, controllerToggle.transform.GetChild(0)));
	}

    private void OnClickBackButton()
    {
        UIManager.Instance.CloseOrReturnUIForms(UIConst.SettingPanel);
        
        // Lets an open login panel redraw its menu texts, for example after a language change.
        LoginPanel lp=FindObjectOfType<LoginPanel>();
        if (lp != null)
        {
	        lp.setMenuTextLanguages();
        }
    }
    
    private void OnToggleOn(int v,bool isOn, Transform owner)
    {
	    panelList[v].SetActive(isOn);
	    // Child 0 shows in the on state and child 1 in the off state.
	    owner.GetChild(0).gameObject.SetActive(isOn);
	    owner.GetChild(1).gameObject.SetActive(!isOn);
    }

    public void OnClickResetData()
    {
        System.Action onConfirm = () =>
        {
	        GlobalManager.Instance.videoManager.ClearCharacterData();
        };
        // Only confirming clears data; cancel has no callback.
        UIManager.Instance.ShowUIForms("PopUpPanel", LocalizationMgr.GetWordByDirect(15032), onConfirm, null);
    }

    

}
