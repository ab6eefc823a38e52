/*
 * Maps the football game's sound events to clips assigned in the Inspector and forwards playback
 * to the shared AudioManager singleton. Callers pass an SFXType, and PlaySFX resolves it through a
 * switch to one serialized clip field, playing only when that field holds a clip. Background music
 * starts only through an explicit PlayBGM call. Disabling the component asks the manager to stop
 * the music and all effects, so sound ends with the game screen.
 */
using UnityEngine;

public class FootballGameAudioPlayer : MonoBehaviour
{
    [Header("BGM")]
    [SerializeField]
    private AudioClip bgm;
    [Header("撞击障碍音效")]
    [SerializeField]
    private AudioClip hitObstacleSFX;
    [Header("喝倒彩音效")]
    [SerializeField] 
    private AudioClip booingSFX;
    [Header("喝彩音效")]
    [SerializeField] 
    private AudioClip cheeringSFX;
    [Header("进网音效")]
    [SerializeField] 
    private AudioClip goalSFX;
    [Header("扑球音效")]
    [SerializeField]
    private AudioClip saveSFX;
    [Header("射门音效")]
    [SerializeField]
    private AudioClip shootSFX;
    [Header("雪糕筒break")]
    [SerializeField]
    private AudioClip iceCreamBreakSFX;
    [Header("假人break")]
    [SerializeField]
    private AudioClip dummyBreakSFX;
    [Header("大力射门音效")]
    [SerializeField]
    private AudioClip strongShootSFX;
    [Header("守门员击飞音效")]
    [SerializeField]
    private AudioClip goalkeeperFlySFX;

    /// <summary>
    /// Each value resolves to exactly one clip field in GetAudioClip; a new value needs its own
    /// case there, or it falls to default and PlaySFX plays nothing.
    /// </summary>
    public enum SFXType
    {
        /// <summary>
        /// 撞击障碍音效
        /// </summary>
        HitObstacle,
        /// <summary>
        /// 喝倒彩
        /// </summary>
        Booing,
        /// <summary>
        /// 喝彩
        /// </summary>
        Cheering,
        /// <summary>
        /// 进球
        /// </summary>
        Goal,
        /// <summary>
        /// 扑球
        /// </summary>
        Save,
        /// <summary>
        /// 射门
        /// </summary>
        Shoot,
        /// <summary>
        /// 雪糕筒
        /// </summary>
        IceCreamBreak,
        /// <summary>
        /// 假人
        /// </summary>
        DummyBreak,
        /// <summary>
        /// 大力射门
        /// </summary>
        StrongShoot,
        /// <summary>
        /// 守门员击飞
        /// </summary>
        GoalkeeperFly
    }

    /// <summary>
    /// StopBGM goes through the shared manager, so it ends whatever music the manager is playing,
    /// not just this component's bgm clip.
    /// </summary>
    private void OnDisable()
    {
        StopBGM();
        AudioManager.Instance.StopAllSFX();
    }

    /// <summary>
    /// 播放BGM
    /// </summary>
    public void PlayBGM()
    {
        AudioManager.Instance.PlayBGM(bgm);
    }

    /// <summary>
    /// 停止BGM
    /// </summary>
    public void StopBGM()
    {
        AudioManager.Instance.StopBGM();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="sfxType">音效类型</param>
    public void PlaySFX(SFXType sfxType)
    {
        var clip = GetAudioClip(sfxType);
        // A field left empty in the Inspector is null, so that sound type is silently skipped
        // instead of reaching the manager.
        if (clip != null)
        {
            AudioManager.Instance.PlaySFX(clip);
        }
    }


    /// <summary>
    /// 获取指定类型的音效资源
    /// </summary>
    private AudioClip GetAudioClip(SFXType sfxType)
    {
        switch (sfxType)
        {
            case SFXType.HitObstacle:
                return hitObstacleSFX;
            case SFXType.Booing:
                return booingSFX;
            case SFXType.Cheering:
                return cheeringSFX;
            case SFXType.Goal:
                return goalSFX;
            case SFXType.Save:
                return saveSFX;
            case SFXType.Shoot:
                return shootSFX;
            case SFXType.IceCreamBreak:
                return iceCreamBreakSFX;
            case SFXType.DummyBreak:
                return dummyBreakSFX;
            case SFXType.StrongShoot:
                return strongShootSFX;
            case SFXType.GoalkeeperFly:
                return goalkeeperFlySFX;
            // Reached by values outside the declared set, for example an int cast to SFXType.
            default:
                return null;
        }
    }
}
