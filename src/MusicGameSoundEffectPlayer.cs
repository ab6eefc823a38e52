/*
 * Plays note and result sounds through the shared AudioManager, picking each clip by a fixed index
 * in one of two Inspector arrays.
 */
using UnityEngine;

public class MusicGameSoundEffectPlayer : MonoBehaviour
{
    [Header("音符音效列表")] [SerializeField]
    private AudioClip[] noteClips;
    [Header("结算音效列表")]
    [SerializeField] private AudioClip[] resultClips;

    public float EffectVolume => AudioManager.Instance.sfxVolume;

    #region 音符音效

    /// <summary>
    /// Uses noteClips[0], and PlayComboDrumBeat uses noteClips[1], so the array needs at least two
    /// clips.
    /// </summary>
    public void PlayNormalDrumBeat()
    {
        PlayClip(noteClips[0]);
    }
    
    public void PlayComboDrumBeat()
    {
        PlayClip(noteClips[1]);
    }
    
    private void PlayClip(AudioClip clip)
    {
        AudioManager.Instance.PlaySFX(clip);
    }

    #endregion

    /// <summary>
    /// Maps grades C, B, A and S to resultClips indices 0–3, so that array needs four clips. A
    /// level outside these four plays nothing.
    /// </summary>
    public void PlayResultSound(MusicGamePanel.PerformanceLevel level)
    {
        switch (level)
        {
            case MusicGamePanel.PerformanceLevel.C:
                PlayC();
                break;
            case MusicGamePanel.PerformanceLevel.B:
                PlayB();
                break;
            case MusicGamePanel.PerformanceLevel.A:
                PlayA();
                break;
            case MusicGamePanel.PerformanceLevel.S:
                PlayS();
                break;
        }
    }

    private void PlayC()
    {
        PlayClip(resultClips[0]);
    }

    private void PlayB()
    {
        PlayClip(resultClips[1]);
    }
    
    private void PlayA()
    {
        PlayClip(resultClips[2]);
    }

    private void PlayS()
    {
        PlayClip(resultClips[3]);
    }
    
    [Header("长按音效循环开始与结束时间")]
    [SerializeField] private float loopStart;  // 循环开始时间
    [SerializeField] private float loopEnd;    // 循环结束时间
}
