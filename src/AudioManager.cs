/*
 * Owns the game's audio: a looping background music source, a video voice track played through an
 * AVPro MediaPlayer, a background track for video, and pooled one-shot effect sources. Init must
 * run first, since it creates these sources and then loads saved volumes into them. Volume setters
 * store each value with ES3 and reapply master times channel volume, which LoadVolumeSettings
 * repeats on start. Video playback is driven by SetVideoAudio, then Seek, JustSeek, StopVideoBGM
 * and ClearVideoBGM, which share the isLoopBGM flag.
 */
using RenderHeads.Media.AVProVideo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager _Instance;
    public static AudioManager Instance
    {
        // Created on first access and parented under a scene object named GlobalManager, which
        // must exist or the SetParent call fails.
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                _Instance.transform.SetParent(GameObject.Find("GlobalManager").transform);
                // 切换场景不销毁
                DontDestroyOnLoad(_Instance.gameObject);
            }

            return _Instance;
        }
    }

    public AudioSource bgmSource;
    public MediaPlayer manSource;
    public AudioSource videoBGMSource;
    
    /// <summary>
    /// Volumes are multipliers; each output is channel volume times masterVolume, e.g. bgmVolume
    /// 0.5 with masterVolume 0.8 plays at 0.4.
    /// </summary>
    public float masterVolume = 1f;
    public float bgmVolume = 1f;
    public float sfxVolume = 1f;

    /// <summary>
    /// 人物语音开启状态:0开 1关
    /// </summary>
    public int manVoiceOpenstate = 0;

    /// <summary>
    /// Holds the effect sources; PlaySFX takes sources from it and the end-of-clip coroutine
    /// returns them to it.
    /// </summary>
    private ILSimplePoolMgr<AudioSource> sfxSourcePool = new ILSimplePoolMgr<AudioSource>();

    /// <summary>
    /// True when SetVideoAudio kept the already loaded video BGM; Seek and StopVideoBGM then leave
    /// that track running.
    /// </summary>
    private bool isLoopBGM = false;

    /// <summary>
    /// Order matters: LoadVolumeSettings writes into the sources that CreateAudioSource makes.
    /// </summary>
    public void Init()
    {
        CreateAudioSource();
        CreateAudioListener();
        LoadVolumeSettings();
    }

    private void CreateAudioSource()
    {
        // BGM 音源
        GameObject bgmSourceObject = new GameObject("BGM Source");
        bgmSourceObject.transform.SetParent(transform);
        bgmSource = bgmSourceObject.AddComponent<AudioSource>();
        bgmSource.loop = true;

        // Man 音源
        GameObject manSourceObject = new GameObject("Voice Source");
        manSourceObject.transform.SetParent(transform);
        // The voice player neither opens nor starts media by itself; SetVideoAudio opens the file
        // and Seek resumes it.
        manSource = manSourceObject.AddComponent<MediaPlayer>();
        manSource.AutoStart = false;
        manSource.AutoOpen = false;

        // Video BGM 音源
        GameObject videoBGMSourceObject = new GameObject("Video BGM Source");
        videoBGMSourceObject.transform.SetParent(transform);
        videoBGMSource = videoBGMSourceObject.AddComponent<AudioSource>();
    }
    private void CreateAudioListener()
    {
        gameObject.AddComponent<AudioListener>();
    }
    public void SetVideoAudio(AudioClip bgClip, string manClipPath, bool isLoop = false)
    {
        // A new clip replaces the current one and is left paused; the same clip by name, or a null
        // clip while one is loaded, keeps the current track and sets isLoopBGM.
        if (videoBGMSource.clip == null || (bgClip != null && videoBGMSource.clip.name != bgClip.name))
        {
            print("切换BGM");
            videoBGMSource.clip = bgClip;
            videoBGMSource.loop = isLoop;
            videoBGMSource.Pause();
            isLoopBGM = false;
        }
        else
        {
            isLoopBGM = true;
        }

        // streamingAssetsPath is joined with no separator, so manClipPath needs its own leading
        // slash; the voice is paused right after opening so Seek can start both tracks together.
        manSource.OpenMedia(MediaPathType.AbsolutePathOrURL, Application.streamingAssetsPath + manClipPath, false);
        manSource.Control.Pause();
    }

    public void PlayBGM(AudioClip clip)
    {
        if(clip == null) 
            return;

        bgmSource.clip = clip;
        bgmSource.Play();
    }
    public void PlayBGM()
    {
        bgmSource.Play();
    }
    public void PlaySFX(AudioClip clip)
    {
        if (clip == null)
            return;
        // 从池中取出AudioSource，没有则新建一个来播放音效
        AudioSource source = sfxSourcePool.Pop();
        // A null from the pool means no idle source, so a new one is made and registered as
        // active.
        if (source == null)
        {
            GameObject sfxSourceObject = new GameObject("SFX Source");
            sfxSourceObject.transform.SetParent(transform);
            source = sfxSourceObject.AddComponent<AudioSource>();
            sfxSourcePool.AddActiveObj(source);
        }
        // Volume is set on each play, since a reused source keeps whatever volume it had last
        // time.
        source.volume = sfxVolume * masterVolume;
        source.gameObject.SetActive(true);
        source.PlayOneShot(clip);

        // 使用协程在音效播放完毕后回收AudioSource
        StartCoroutine(WaitForAudioToEnd(source));
    }

    public void StopAllSFX()
    {
        while(sfxSourcePool.GetActiveInfos().Count > 0)
        {
            sfxSourcePool.GetActiveInfos()[0].Stop();
            sfxSourcePool.GetActiveInfos()[0].gameObject.SetActive(false);
            sfxSourcePool.RecycleObj(sfxSourcePool.GetActiveInfos()[0]);
        }
    }

    private IEnumerator WaitForAudioToEnd(AudioSource source)
    {
        yield return new WaitWhile(() => source.isPlaying); // 等待音效播放完毕
        SfxAudioFinished(source);
    }

    private void SfxAudioFinished(AudioSource source)
    {
        source.gameObject.SetActive(false);
        sfxSourcePool.RecycleObj(source);
    }

    public void PlayMan(AudioClip clip)
    {
        manSource?.Play();
    }

    public void StopBGM()
    {
        bgmSource?.Stop();
    }
    public void StopVoice()
    {
        manSource?.Control?.Pause();
    }
    
    public void StopVideoBGM()
    {
        manSource?.Control?.Pause();
        if(!isLoopBGM)
            videoBGMSource?.Pause();
    }
    
    public void ClearVideoBGM()
    {
        videoBGMSource.clip = null;
        manSource.CloseMedia();
        manSource.Control.Stop();
    }
    
    public void SetMasterVolume(float volume)
    {
        masterVolume = volume;
        ES3.Save<float>("MasterVolume", volume);
        bgmSource.volume = bgmVolume * masterVolume;
        videoBGMSource.volume = bgmVolume * masterVolume;
        // The voice follows the effects volume, not the music volume, and is muted whenever
        // manVoiceOpenstate is not 0.
        manSource.AudioVolume = manVoiceOpenstate == 0 ? sfxVolume * masterVolume : 0;
        // 设置音效音量
        foreach (var source in sfxSourcePool.GetActiveInfos())
        {
            source.volume = sfxVolume * masterVolume;
        }
        MediaPlayerManager.Instance.SetVolume(sfxVolume * masterVolume);
    }

    public void SetBGMVolume(float volume)
    {
        bgmVolume = volume;
        bgmSource.volume = volume * masterVolume;
        videoBGMSource.volume = bgmVolume * masterVolume;
        ES3.Save<float>("BgmVolume", volume);
    }

    public void SetSFXVolume(float volume)
    {
        sfxVolume = volume;
        ES3.Save<float>("SfxVolume", volume);
        manSource.AudioVolume = manVoiceOpenstate == 0 ? sfxVolume * masterVolume : 0;
        MediaPlayerManager.Instance.SetVolume(sfxVolume * masterVolume);
    }

    /// <summary>
    /// 设置人物语音开关状态
    /// </summary>
    /// <param name="state">0开  1关</param>
    public void SetManVoiceState(int state)
    {
        manVoiceOpenstate = state;
        manSource.AudioVolume = manVoiceOpenstate == 0 ? sfxVolume * masterVolume : 0;
        ES3.Save<int>("ManVoiceOpenstate", state);
    }

    public float GetVideoVolume()
    {
        return bgmVolume * masterVolume;
    }

    /// <summary>
    /// 调节进度并继续播放
    /// </summary>
    /// <param name="adjustTime">秒</param>
    public void Seek(float adjustTime)
    {
        // Only a non-looping BGM is moved; its time is clamped just under the clip length, e.g. a
        // 30 s clip and a 45 s seek give 29.9 s.
        if(!videoBGMSource.loop)
        {
            float adjustBGMTime = adjustTime;
            if (videoBGMSource.clip != null && adjustTime >= videoBGMSource.clip.length)
            {
                adjustBGMTime = videoBGMSource.clip.length - 0.1f;
            }
            videoBGMSource.time = adjustBGMTime;
        }
        manSource.Control.Seek(adjustTime);
        // A kept BGM (isLoopBGM) is not restarted, so it continues from where it is.
        if(!isLoopBGM)
            videoBGMSource.Play();
        manSource.Control.Play();
    }

    /// <summary>
    /// 只调节进度不继续播放
    /// </summary>
    public void JustSeek(float adjustTime)
    {
        // Moves both tracks without resuming them, leaving play state to the caller. The BGM time
        // is kept just under the clip length, as in Seek.
        float adjustBGMTime = adjustTime;
        if (videoBGMSource.clip != null && adjustTime >= videoBGMSource.clip.length)
        {
            adjustBGMTime = videoBGMSource.clip.length - 0.1f;
        }
        videoBGMSource.time = adjustBGMTime;
        manSource.Control.Seek(adjustTime);
    }

    /// <summary>
    /// Saved values load only when their key exists, otherwise the field defaults stay; the keys
    /// must match those written by the setters.
    /// </summary>
    private void LoadVolumeSettings()
    {
        if(ES3.KeyExists("MasterVolume"))
        {
            masterVolume = ES3.Load<float>("MasterVolume");
        }
        if(ES3.KeyExists("BgmVolume"))
        {
            bgmVolume = ES3.Load<float>("BgmVolume");
        }
        if(ES3.KeyExists("SfxVolume"))
        {
            sfxVolume = ES3.Load<float>("SfxVolume");
        }
        if(ES3.KeyExists("ManVoiceOpenstate"))
        {
            manVoiceOpenstate = ES3.Load<int>("ManVoiceOpenstate");
        }
        bgmSource.volume = bgmVolume * masterVolume;
        videoBGMSource.volume = bgmVolume * masterVolume;
        manSource.AudioVolume = manVoiceOpenstate == 0 ? sfxVolume * masterVolume : 0;
        foreach (var source in sfxSourcePool.GetActiveInfos())
        {
            source.volume = sfxVolume * masterVolume;
        }
        MediaPlayerManager.Instance.SetVolume(sfxVolume * masterVolume);
    }
}
