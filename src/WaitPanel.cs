/*
 * Declares a popup form with Penetrate lucency and no further behavior.
 */
using SUIFW;

using UnityEngine;
using UnityEngine.UI;

public class WaitPanel : BaseUIForms
{
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
    }
}
