/*
 * A clickable character entry in the album. Init stores the id and loads the cover sprite named in
 * its character card config, and a click broadcasts that id as OnClickAlbumCharacterBtn.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlubmCharacterItem : MonoBehaviour
{
    public int id;
    public Image img;

    private bool isUnlocked;

    void Start()
    {
        transform.GetComponent<Button>().onClick.AddListener(OnClickButton);
    }

    public void Init(int id)
    {
        this.id = id;
        CharacterCardCfg chaCfg = CharacterCardCfgMgr.Instance.GetDataByID(id);
        img.sprite = GlobalManager.Instance.resourceManager.LoadSprite(chaCfg.AlbumCover);
    }
    
    private void OnClickButton()
    {
        MessageCenter.SendMessage("OnClickAlbumCharacterBtn",id);
    }
}
