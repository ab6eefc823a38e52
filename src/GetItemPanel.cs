/*
 * Shows a pop-up for an obtained item. Display fills the icon, name and description from an
 * InventoryInfoCfg, plays the BMIssion clip and starts HidePanel. HidePanel closes the panel by
 * name once GameConst.getItemDelayTime has passed, or once the main media player's current time is
 * no longer above 1.
 */
using System.Collections;
using SUIFW;
using UnityEngine;
using UnityEngine.UI;

public class GetItemPanel : BaseUIForms
{
    public AudioClip BMIssion;


    #region 获得物品相关UI

    public Image itemIcon;
    public Text itemName;
    public Text itemDescription;

    #endregion

    #region Unity方法

    private InventoryInfoCfg _itemCfg;

    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.PopUp;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
    }

    public override void Display(params object[] list)
    {
        base.Display(list);

        // list[0] must be an InventoryInfoCfg, or this cast throws.
        _itemCfg = (InventoryInfoCfg) list[0];
        
        // 设置物品图标
        if (_itemCfg.ItemIconPath != string.Empty)
        {
            // An empty icon path leaves the Image's previous sprite in place.
            itemIcon.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(_itemCfg.ItemIconPath);
        }

        // 设置物品的名字和描述
        itemName.text = _itemCfg.ItemName;
        itemDescription.text = _itemCfg.Description;

        AudioManager.Instance.PlaySFX(BMIssion);
        StartCoroutine(HidePanel());
    }

    IEnumerator HidePanel()
    {
        float timer = 0f;
        while (timer < GameConst.getItemDelayTime && (float) MediaPlayerManager.Instance.MainMediaPlayer.Control.GetCurrentTime() > 1)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        UIManager.Instance.CloseOrReturnUIForms("GetItemPanel");
    }

    #endregion
}
