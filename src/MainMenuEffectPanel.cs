/*
 * Sets up a Normal SUIFW form with Penetrate lucency and logs a message each time it is displayed.
 */
using UnityEngine;
using SUIFW;

public class MainMenuEffectPanel : BaseUIForms
{
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.Normal;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        Debug.Log("MainMenuEffectPanel Display");
    }
}
