/*
 * Sets up one board tile from a colour name and an item id, loading its sprites from paths built
 * from that name. StringToId turns the colour into a numeric id, with "colorful" and unknown names
 * both giving 0. Item id 0 shows a plain tile and 1 swaps the main sprite for a variant. Any other
 * item id shows a coloured background plus an item icon.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GridTileItem : MonoBehaviour
{
    public int id;
    public Image bg;
    public Image mainIcon;
    public Vector2Int Axis;
    public GameObject selected;

    public Image itemIcon;
    public int itemId;
    public bool itemTrigger;

    public void Init(string color, Vector2Int axis, int itemId=0)
    {
        name = color;
        // Unknown colour names map to 0, the same id as "colorful".
        id = StringToId(color);
        mainIcon.gameObject.SetActive(true);
        mainIcon.sprite = GlobalManager.Instance.resourceManager.LoadSprite("EliminateGame/" + color + ".png");
        mainIcon.SetNativeSize();
        itemTrigger=false;
        Axis = axis;
        selected.SetActive(false);
        this.itemId=itemId;
        // A "colorful" tile never carries an item, whatever itemId was passed.
        if (color.Equals("colorful"))
        {
            this.itemId = 0;
        }
        if(this.itemId==0 || this.itemId == 1) {
            itemIcon.gameObject.SetActive(false);
            bg.gameObject.SetActive(false);
            if (this.itemId == 1)
            {
                mainIcon.sprite = GlobalManager.Instance.resourceManager.LoadSprite("EliminateGame/"+ color+ "_ZhaDan.png");
            }
        }
        else
        {
            bg.gameObject.SetActive(true);
            bg.sprite = GlobalManager.Instance.resourceManager.LoadSprite("EliminateGame/" + color + "_Bg.png");
            itemIcon.gameObject.SetActive(true);
            // Only 2 and 3 set an icon; any other id keeps whatever sprite itemIcon already had.
            switch (itemId)
            {
                case 2:
                    itemIcon.sprite = GlobalManager.Instance.resourceManager.LoadSprite("EliminateGame/Line_Item.png");
                    break;
                case 3:
                    itemIcon.sprite = GlobalManager.Instance.resourceManager.LoadSprite("EliminateGame/Col_Item.png");
                    break;
            }
            itemIcon.SetNativeSize();
            mainIcon.SetNativeSize();
        }
    }

    public void SetSelected(bool isShow)
    {
        selected.SetActive(isShow);
    }
    private int StringToId(string color)
    {
        switch(color)
        {
            case "red": return 1;
            case "yellow": return 2;
            case "blue": return 3;
            case "green": return 4;
            case "purple": return 5;
            case "colorful": return 0;
        }
        return 0;
    }
}
