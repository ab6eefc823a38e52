/*
 * An album entry that shows a cover, locked or unlocked framing and a localized unlock hint taken
 * from a PhotoAlbumCfg. Pressing its play button broadcasts the entry's video path as
 * AlbumPlayVideo.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NewAlbumItem : MonoBehaviour
{
    public enum ItemState
    {
        Lock,
        Unlock
    }
    
    private ItemState state;

    /// <summary>
    /// Setting State always refreshes the mask and frames, even when the value is unchanged.
    /// </summary>
    public ItemState State
    {
        get
        {
            return state;
        }
        set
        {
            state = value;
            UpdateItemState();
        }
    }
    
    public GameObject blackMask;
    public GameObject unlockFrame;
    public GameObject lockFrame;
    public Button playBtn;

    private PhotoAlbumCfg cfg;
    public Image cover;
    public TMP_Text tipText;

    private void Awake()
    {
        playBtn.onClick.AddListener(OnClickPlayButton);
    }

    public void InitItem(int id, bool isUnlock)
    {
        PhotoAlbumCfg cfg = PhotoAlbumCfgMgr.Instance.GetDataByID(id);
        // An unknown id returns early and leaves any earlier config, cover, state and hint as they
        // were.
        if (cfg == null)
            return;

        this.cfg = cfg;
        cover.sprite = GlobalManager.Instance.resourceManager.LoadSprite(cfg.CoverPath);
        // Goes through the property so the mask and frames match the unlock flag straight away.
        State = isUnlock ? ItemState.Unlock : ItemState.Lock;
        // Registers the hint text with localization under the config's unlock description id.
        LocalizationMgr.AddTextNotfication(tipText.gameObject, cfg.UnlockDescLanguageId);
    }

    private void UpdateItemState()
    {
        if (state == ItemState.Lock)
        {
            blackMask.SetActive(true);
            lockFrame.SetActive(true);
            unlockFrame.SetActive(false);
        }
        else if (state == ItemState.Unlock)
        {
            blackMask.SetActive(false);
            lockFrame.SetActive(false);
            unlockFrame.SetActive(true);
        }
    }

    private void OnClickPlayButton()
    {
        MessageCenter.SendMessage("AlbumPlayVideo",cfg.VideoPath);
    }
}
