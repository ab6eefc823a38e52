/*
 * Shows the prompt for the current stage of a shot on a child TextMeshPro label. ChangeTip maps
 * each TipsType to a fixed localization ID and hands that ID, together with the label's object, to
 * LocalizationMgr. CloseTip blanks the label directly.
 */
using SUIFW;
using TMPro;
using UnityEngine;

public class FootballGameTips : MonoBehaviour
{
    private TextMeshProUGUI text;
    
    //鼠标选择射门位置阶段提示
    [Header("鼠标选择射门位置阶段提示")]
    private string chooseShootPointTips = "点击鼠标左键或空格键选择你认为最自信的射门方向";
     
    //空格选择触球时机阶段提示
     [Header("空格选择触球时机阶段提示")]
    private string chooseKickTimeTips = "点击鼠标左键或空格键把握合适的触球时机";
    
    //空格选择射门力度阶段提示
     [Header("空格选择射门力度阶段提示")]
    private string chooseStrengthTips = "点击鼠标左键或空格键选择合适的射门力度";
    
    //射门后进入下一球提示
     [Header("射门后进入下一球提示")]
    private string nextBallTips = "点击鼠标左键或空格键继续射门";

    public enum TipsType
    {
        ChooseShootPoint,
        ChooseKickTime,
        ChooseStrength,
        NextBall
    }

    
    private void Awake()
    {
        // Takes the first TextMeshProUGUI found on this object or its children. The other methods
        // need this to have run.
        text = GetComponentInChildren<TextMeshProUGUI>();
    }

    /// <summary>
    /// Any type not listed in the switch leaves the label unchanged.
    /// </summary>
    public void ChangeTip(TipsType type)
    {
        switch (type)
        {
            case TipsType.ChooseShootPoint:
                LocalizationMgr.AddTextNotfication(text.gameObject,13002);
                break;
            case TipsType.ChooseKickTime:
                LocalizationMgr.AddTextNotfication(text.gameObject,13003);
                break;
            case TipsType.ChooseStrength:
                LocalizationMgr.AddTextNotfication(text.gameObject,13004);
                break;
            case TipsType.NextBall:
                LocalizationMgr.AddTextNotfication(text.gameObject,13005);
                break;
        }
    }

    public void CloseTip()
    {
        // This writes to the label directly rather than through LocalizationMgr.
        text.text = "";
    }
}
