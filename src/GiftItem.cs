/*
 * Fills one gift entry with the price, localized name and icon from the gift config for the given
 * id; an id with no config leaves the entry unchanged.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GiftItem : MonoBehaviour
{
    public TMP_Text priceText;
    public TMP_Text nameText;
    public Image icon;

    public void Init(int giftId)
    {
        GiftCfg cfg = GiftCfgMgr.Instance.GetDataByID(giftId);
        if (cfg == null)
            return;
        priceText.text = cfg.Price.ToString();
        LocalizationMgr.AddTextNotfication(nameText.gameObject, cfg.NameLanguageId);
        icon.sprite= GlobalManager.Instance.resourceManager.LoadSprite(cfg.Icon);
    }
}
