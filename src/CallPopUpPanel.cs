/*
 * Two-button confirmation popup: Show stores a yes callback and a no callback and activates the
 * panel. Awake wires each button to run its callback and then deactivate the panel. Both buttons
 * also carry a UIStateExpansion whose state events toggle a "highLight" child, and that child
 * starts hidden.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CallPopUpPanel : MonoBehaviour
{
    public Button bgBtn;
    public Button yesBtn;
    public Button noBtn;

    private Action yesBtnCallback;
    private Action noBtnCallback;
    
    private void Awake()
    {
        noBtn.onClick.AddListener(()=>
        {
            // The callback runs before the panel hides, so Show must have stored it first, since
            // it is invoked without a null check.
            noBtnCallback();
            gameObject.SetActive(false);
        });

        yesBtn.onClick.AddListener(()=>
        {
            yesBtnCallback();
            gameObject.SetActive(false);
        });
        Button[] btnArray = new Button[]{yesBtn,noBtn};
        foreach (var item in btnArray)
        {
            // Each button needs a UIStateExpansion component and a child named "highLight", or
            // this loop throws.
            item.gameObject.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;
            ChooseBtnNormalState(item.transform);
        }
    }

    public void Show(Action _yesBtnCallback,Action _noBtnCallback)
    {
        yesBtnCallback = _yesBtnCallback;
        noBtnCallback = _noBtnCallback;
        this.gameObject.SetActive(true);
    }

    private void OnUIStateChange(UIState state, Transform owner)
    {
        switch (state)
        {
            case UIState.Normal:
                ChooseBtnNormalState(owner);
                break;
            case UIState.Highlight:
                ChooseBtnHightlightedState(owner);
                break;
        }
    }

    private void ChooseBtnNormalState(Transform tra)
    {
        tra.Find("highLight").gameObject.SetActive(false);
    }
    
    private void ChooseBtnHightlightedState(Transform tra)
    {
        tra.Find("highLight").gameObject.SetActive(true);
    }
}
