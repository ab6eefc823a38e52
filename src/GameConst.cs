using UnityEngine;

/// <summary>
/// Asset keys (formats), file paths and timings. Paths are read when used, so they follow the
/// folders the engine reports.
/// </summary>
public static class GameConst
{
    public const string ConfigData_ResPath = "/Config/Config.data";
    public static string EasySavePath => Application.persistentDataPath + "/SaveFile.es3";
    public static string BackupPath => Application.persistentDataPath + "/SaveFile_Backup.es3";
    public static string TempVideoPath => Application.persistentDataPath + "/TempVideo";
    /// <summary>
    /// Only its existence is tested: it selects the edition that starts with character 1.
    /// </summary>
    public static string ConfigLevel_LockPath => Application.streamingAssetsPath + "/Config/ConfigLevel.lock";
    public const string Effect_ResPath = "Effect/prefabs/{0}.prefab";
    public const string Prefab_ResPath = "Prefab/{0}.prefab";
    public const string Sprite_ResPath = "Sprite/{0}";
    public const string Texture_ResPath = "Texture/{0}";
    public const string MiniGameAudio_ResPath = "AudioClip/MiniGame/{0}/{1}.ogg";
    public const string CharacterAudioBG_ResPath = "AudioClip/Character/{0}/{1}.ogg";
    /// <summary>
    /// Appended to the StreamingAssets path, so it starts with a separator.
    /// </summary>
    public const string CharacterAudioMan_ResPath = "/Audio/{0}/{1}.ogg";
    public const string Video_ResPath = "Video/{0}";
    public static string EncryptVideo_ResPath => Application.streamingAssetsPath + "/EncryptVideo/{0}";
    public const string Subtitle_ResPath = "Subtitles/{0}/{1}.srt";
    public const float VideoAdjustTime = 5f;
    public const float SaveToCloundInterval = 60f;
    public const float getItemDelayTime = 3f;
}
