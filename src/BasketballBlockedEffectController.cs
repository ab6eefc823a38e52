using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the rim-hit effect image at a given UI position; the AudioSource is fetched but not played
/// here.
/// </summary>
public class BasketballBlockedEffectController : MonoBehaviour
{
    private Image _blockedEffectImage;
    
    private AudioSource _audioSource;
    

    private void Awake()
    {
        _blockedEffectImage = GetComponentInChildren<Image>();
        _audioSource = GetComponent<AudioSource>();
    }
    
    /// <summary>
    /// Hidden again each time the object is enabled, so an effect left showing from the last round
    /// does not carry over.
    /// </summary>
    public void OnEnable()
    {
        _blockedEffectImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the image's parent, not the image, so the parent must have a RectTransform. The image
    /// hides again after duration seconds.
    /// </summary>
    public void ShowBlockedEffect(Vector2 ancpos,float duration=0.5f)
    {
        _blockedEffectImage.transform.parent.GetComponent<RectTransform>().anchoredPosition = (ancpos);
        _blockedEffectImage.gameObject.SetActive(true);
        DOVirtual.DelayedCall(duration, () => { _blockedEffectImage.gameObject.SetActive(false); });
    }
}
