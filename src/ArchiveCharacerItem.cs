/*
 * Makes one clickable entry in the character archive list. A click selects this entry and reports
 * its id and number sprite to the owning panel, unless its lock object is active. The play button
 * broadcasts this entry's video path as an "AlbumPlayVideo" message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArchiveCharacerItem : MonoBehaviour
{
    public ArchivesCharacterPanel panel;
    public int id;
    public GameObject selectedGO;

    private bool Isselected;
    public Sprite numSprite;
    public Button playBtn;
    public string videoPath;
    public bool isSelected
    {
        get => Isselected;
        set
        {
            // The setter keeps the highlight object's visibility the same as the stored flag.
            selectedGO.SetActive(value);
            Isselected = value;
        }
    }

    public GameObject lockObj;
    
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnBtnClick);
        playBtn.onClick.AddListener(OnClickPlayButton);
    }

    public void OnBtnClick()
    {
        if (lockObj == null)
        {
            // When no lock object is assigned, the second child is taken as the lock object.
            lockObj = transform.GetChild(1).gameObject;
        }
        if(lockObj.activeSelf){
            return;
        }
        panel.OnCharacterBtnClick(id,numSprite);
        // Clearing every item in the panel first and then selecting this one leaves exactly one
        // selected entry, as long as allItem contains this item.
        foreach (var item in panel.allItem) {  
            item.isSelected = false;
        }
        isSelected = true;
    }

    private void OnClickPlayButton()
    {
        MessageCenter.SendMessage("AlbumPlayVideo",videoPath);
    }
}
