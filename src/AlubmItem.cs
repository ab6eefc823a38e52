/*
 * An album slot that shows an optional cover and broadcasts its index as OnClickAlbumItem when
 * clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AlubmItem : MonoBehaviour,IPointerClickHandler
{
    public int index;
    public Image cover;

    public void SetCover(string path = null)
    {
        // A null or empty path hides the cover instead of loading a sprite, and so does a call
        // with no argument.
        if (string.IsNullOrEmpty(path))
        {
            cover.gameObject.SetActive(false);
            return;
        }
        cover.gameObject.SetActive(true);
        cover.sprite = GlobalManager.Instance.resourceManager.LoadSprite(path);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MessageCenter.SendMessage("OnClickAlbumItem", index);
    }
}
