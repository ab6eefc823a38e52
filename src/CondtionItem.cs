/*
 * One row of a choice's condition list. SetupCondition shows the row, sets its icon and
 * description from a ConditionInfoCfg, and turns on the toggle when that single condition passes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CondtionItem : MonoBehaviour
{
    public GameObject toggle;

    public Image conditioIcon;

    public TMP_Text conditionDesc;

    public void SetupCondition(ConditionInfoCfg conditonCfg)
    {
        gameObject.SetActive(true);
        // An empty ItemIconPath hides the icon instead of loading a sprite.
        if (conditonCfg.ItemIconPath != string.Empty)
        {
            conditioIcon.gameObject.SetActive(true);
            conditioIcon.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(conditonCfg.ItemIconPath);
        }
        else
        {
            conditioIcon.gameObject.SetActive(false);
        }
        conditionDesc.text = conditonCfg.Description;
        if (MonoSingleton<GlobalManager>.Instance.conditionManager.CheckSingleCondition(conditonCfg.ID))
        {
            toggle.SetActive(true);
        }
        else
        {
            toggle.SetActive(false);
        }
    }
}
