/*
 * Shows a popup notice for a task. Display reads a TaskCfg, shows the main layout for Type 1 and
 * the branch layout with its gift image for any other type, sets the localized text and plays the
 * matching sound. It then closes itself after the config's Duration seconds. OnDisable hides both
 * layouts and puts them back at fixed positions for the next showing.
 */
using System.Collections;
using System.Collections.Generic;
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TaskPanel : BaseUIForms
{
    public GameObject main, branch;
    public AudioClip TMission, BMIssion;
    public Text mainDescribeTxt, branchDescribeTxt, branchDescribeTxt1;
    public Image giftImage;
    TaskCfg _taskCfg;

    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        // list[0] must be a TaskCfg, or the cast throws.
        _taskCfg = (TaskCfg)list[0];
        if (_taskCfg.Type == 1)
        {
            main.SetActive(true);
            branch.SetActive(false);
            LocalizationMgr.AddTextNotfication(mainDescribeTxt.gameObject, _taskCfg.DescribeLID);
            AudioManager.Instance.PlaySFX(TMission);
        }
        else
        {
            main.SetActive(false);
            branch.SetActive(true);
            LocalizationMgr.AddTextNotfication(branchDescribeTxt.gameObject, _taskCfg.DescribeLID);
            LocalizationMgr.AddTextNotfication(branchDescribeTxt1.gameObject, _taskCfg.DeseribeLID1);
            AudioManager.Instance.PlaySFX(BMIssion);
            giftImage.sprite = GlobalManager.Instance.resourceManager.LoadSprite(_taskCfg.GiftImage);
        }
        StartCoroutine(HidePanel());
    }

    void OnDisable()
    {
        main.SetActive(false);
        branch.SetActive(false);
        main.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(3226, -922);
        branch.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(1097, 0);
    }

    IEnumerator HidePanel()
    {
        // WaitForSeconds counts scaled time, so the close waits longer while Time.timeScale is
        // lowered.
        yield return new WaitForSeconds(_taskCfg.Duration);
        UIManager.Instance.CloseOrReturnUIForms("TaskPanel");
    }
}
