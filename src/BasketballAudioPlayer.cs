/*
 * Plays the basketball mini-game's sounds through the shared AudioManager singleton. Small public
 * wrappers send the inspector-assigned clips to its BGM channel or its SFX channel. Disabling the
 * component stops the music and all playing effects, so none carry on once the game object is
 * switched off.
 */
using UnityEngine;

public class BasketballAudioPlayer : MonoBehaviour
{
    [Header("BGM")]
    [SerializeField] private AudioClip bgm;
    [Header("篮球投球音效")]
    [SerializeField] private AudioClip shootAudioClip;
    [Header("篮球撞击篮板音效")]
    [SerializeField] private AudioClip hitBasketAudioClip;
    [Header("篮球撞击地板音效")]
    [SerializeField] private AudioClip hitFloorAudioClip;
    [Header("篮球进球音效")]
    [SerializeField] private AudioClip goalAudioClip;
    
    
    private void OnDisable()
    {
        StopBGM();
        AudioManager.Instance.StopAllSFX();
    }

    public void PlayBGM()
    {
        AudioManager.Instance.PlayBGM(bgm);
    }
    public void PlayHitBasketAudio()
    {
        PlaySound(hitBasketAudioClip);
    }
    
    public void PlayHitFloorAudio()
    {
        PlaySound(hitFloorAudioClip);
    }
    
    public void PlayGoalAudio()
    {
        PlaySound(goalAudioClip);
    }
    
    public void PlayShootAudio()
    {
        PlaySound(shootAudioClip);
    }
    
    public void StopBGM()
    {
        AudioManager.Instance.StopBGM();
    }
    
    /// <summary>
    /// Single path for the four effect clips, so each reaches AudioManager's SFX channel the same
    /// way.
    /// </summary>
    private void PlaySound(AudioClip clip)
    {
        AudioManager.Instance.PlaySFX(clip);
    }
    
    
    
    
}
