/*
 * Chapter selection panel whose four buttons each open the story dialogue at a fixed starting line
 * ID.
 */
using SUIFW;

using UnityEngine;
using UnityEngine.UI;

public class SelectChapterPanel : BaseUIForms
{
    public Button Btn1;
    public Button Btn2;
    public Button Btn3;
    public Button Btn4;
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
        // Each lambda fixes its own ID, so button 1 starts at 1001, button 2 at 2001, and so on.
        Btn1.onClick.AddListener(() => { OnEnterButtonClick(1001); });
        Btn2.onClick.AddListener(() => { OnEnterButtonClick(2001); });
        Btn3.onClick.AddListener(() => { OnEnterButtonClick(3001); });
        Btn4.onClick.AddListener(() => { OnEnterButtonClick(4001); });

    }

    public override void Display(params object[] list)
    {
        base.Display(list);

    }

    private void OnEnterButtonClick(int id)
    {
        UIManager.Instance.ShowUIForms("StoryDialoguePanel", new object[] { id });
    }

   
}
