/*
 * Main menu panel. Awake marks it as a first-level form and binds its four buttons. The buttons
 * open the story dialogue at a fixed or saved line, open settings, or ask through a popup before
 * quitting.
 */
using System;
using SUIFW;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : BaseUIForms
{
    public Button enterBtn, storyBtn, settingBtn, quitBtn;
    Dictionary<Transform, System.Collections.IEnumerator> functionMap = new Dictionary<Transform, System.Collections.IEnumerator>();

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        enterBtn.onClick.AddListener(OnEnterButtonClick);
        storyBtn.onClick.AddListener(OnStoryLineClick);
        settingBtn.onClick.AddListener(OnSettingClick);
        quitBtn.onClick.AddListener(OnQuitClick);
    }
    
    public override void Display(params object[] list)
    {
        base.Display(list);

    }

    private void OnEnterButtonClick()
    {
        UIManager.Instance.ShowUIForms("StoryDialoguePanel", new object[] { 1001 });
    }

    private void OnStoryLineClick()
    {

        int id = 1001;
        // Resumes from the ID that StoryDialoguePanel saves on every line it shows; with no saved
        // key it falls back to 1001.
        if (ES3.KeyExists("DiaLogID"))
        {
            id = ES3.Load<int>("DiaLogID");
        }
        UIManager.Instance.ShowUIForms("StoryDialoguePanel", new object[] { id });
    }


    private void OnSettingClick()
    {
        UIManager.Instance.ShowUIForms(UIConst.SettingPanel);
    }

    public void OnClickResetData()
    {
        MessageCenter.SendMessage("ClearData");
    }

    private void OnQuitClick()
    {
        Action yesAction = () =>
        {
            Application.Quit();
        };

        // The popup receives the localized prompt, the action to run on yes, and null as its third
        // argument.
        UIManager.Instance.ShowUIForms("PopUpPanel", new object[] {LocalizationMgr.GetWordByDirect(15049),yesAction,null });
    }
}
