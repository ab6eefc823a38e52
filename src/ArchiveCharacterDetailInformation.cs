/*
 * Drives one archive detail card: a number image, a character image, title and content texts, and
 * a lock overlay. Lock switches the card between the locked state and the unlocked state.
 * OnValidate applies the inspector's number and lock settings whenever values change in the
 * editor.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArchiveCharacterDetailInformation : MonoBehaviour
{
    /// <summary>
    /// Each value is used as an index into numberSprites, from 0 for one to 8 for nine.
    /// </summary>
    private enum EInformnums
    {
        one,
        two,
        three,
        four,
        five,
        six,
        seven,
        eight,
        nine
    }
    [Header("档案编号")]
    [SerializeField]
    private EInformnums informNum;

    [Header("解锁状态")]
    [SerializeField]
    private bool isLock;

    public Sprite characterSprite;
    
    [Header("数字图片")]
    [SerializeField]
    private Sprite[] numberSprites;

    [Header("未解锁状态图片")]
    [SerializeField]
    private Sprite lockSprite;

    [Header("绑定")]
    [SerializeField]
    private Image numberImage;

    [SerializeField]
    private Image characterImage;

    public TextMeshProUGUI titleText;

    public TextMeshProUGUI contentText;

    public RectTransform lockRect;

    public void SetTitle(string txt)
    {
        titleText.text = txt;
    }


    public void SetContent(string txt)
    {
        contentText.text = txt;
    }

    public void Lock(bool isLock)
    {
        // When locked, the overlay is shown, the number and both texts are hidden, and lockSprite
        // replaces the character sprite.
        this.isLock = isLock;
        lockRect.gameObject.SetActive(isLock);
        numberImage.gameObject.SetActive(!isLock);
        titleText.gameObject.SetActive(!isLock);
        contentText.gameObject.SetActive(!isLock);

        characterImage.sprite = isLock ? lockSprite : characterSprite;
    }

    private void OnValidate()
    {
        // numberSprites must have an entry at the chosen enum index, or the lookup throws.
        numberImage.sprite = numberSprites[(int)informNum];
        numberImage.SetNativeSize();

        Lock(isLock);
    }
}
