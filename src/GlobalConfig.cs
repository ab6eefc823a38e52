/*
 * A scene-wide settings component filled in the Inspector and read through the static Instance.
 * Each Awake overwrites Instance, so the last GlobalConfig to wake wins, and Instance is null
 * until one has woken. It holds debug, input, video, platform and start-flow flags, plus
 * connection and login fields.
 */
using UnityEngine;


/// <summary>
/// 全局配置
/// </summary>
public class GlobalConfig : MonoBehaviour
{
    private static GlobalConfig instance;

    public static GlobalConfig Instance => instance;

    /// <summary>
    /// 操作模式
    /// </summary>
    public HANDLE_MODE handleMode;

    /// <summary>
    /// 开启Debug模式
    /// </summary>
    [Header("开启Debug模式")]
    public bool openDebugMode = false;

    [Header("是否发送心跳包")]
    public bool isSendHeartBeat;

    /// <summary>
    /// 是否启用战斗状态鼠标替换
    /// </summary>
    public bool enableFightingCursor;

    /// <summary>
    /// 是否启用DebugTool
    /// </summary>
    public bool enableDebugTool;

    [Header("是否播放加密视频")]
    public bool isPlayEncryptVideo;

    [Header("是否播放混淆视频")]
    public bool isPlayObscureVideo;

    [Header("目标平台")]
    public Platform platform;


    [Header("是否进入文字游戏")]
    public bool isEnterTextGame;

    public int targetFrameRate;

    public float mainVolume;

    public TeamEnum teamEnum;

    private void Awake()
    {
        instance = this;
    }

    public bool skipWait = true;

    public bool interactionStatus = true;
    [Header("是否全部解锁")]
    public bool unlockAllVideo = true;
    [Header("是否跳过启动界面")]
    public bool isSkipStartPanel= true;

    [Header("认证IP地址")]
    public string PathIPLogin = "http://api.gamehost.example/services/platform/auth";
    [Header("游戏服务器IP地址")]
    public string PathIPAuth = "http://203.0.113.10:7228";
    public string AppID = "YOUR_APP_ID";
    public string StrUserName = "";
    public string StrPassWord = "";
}
