/*
 * Holds the game's global managers and starts platform services. Each manager is created lazily as
 * a child GameObject on first property access and stored under its type name. A coroutine
 * initializes localization, media, audio, networking and mini-games in timed stages. Platform
 * setup picks the Steam, Epic or default path, builds the MilaTorSteam client and hands it StartCo
 * and ResponseMsg, so the client's coroutines run on this object and its replies reach NetManager.
 * Update pumps Steam callbacks only after Steam has started, and a Scene_Init listener records the
 * current scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BestHTTP;
using OpenNGS.Platform;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using System;
using IE;
using Steamworks;
using Newtonsoft.Json;

/***
 * 全局内存管理器，用于管理游戏全局资源
 */
public class GlobalManager : MonoSingleton<GlobalManager>
{
    private const uint SteamAppId = 0u; // 替换为你的应用ID

    /// <summary>
    /// Registry of live managers keyed by typeof(T).Name, so there is at most one instance per
    /// short type name.
    /// </summary>
    Dictionary<string, ManagerBase> dictManager = new Dictionary<string, ManagerBase>();
    /// <summary>
    /// Becomes true only at the end of InitManagers; GetManager reads it to warn about managers
    /// first created afterwards.
    /// </summary>
    public bool isInitFinish = false;
    public System.Action init;
    public bool isSubscribed;
    /// <summary>
    /// Set only after SteamAPI.Init succeeds; it gates callback pumping in Update and the
    /// cloud-save and subscription steps.
    /// </summary>
    public bool steamInitialized;

    protected override void Create()
    {
        RegisterMessage();
    }

    protected override void Init()
    {
        try
        {
            // The coroutine starts with a wait, so InitPlatform below runs before any manager in
            // it is initialized.
            StartCoroutine(InitManagers());
        }
        catch (Exception e)
        {
            StartCoroutine(InitManagers());
        }

        InitPlatform();
    }

    private void InitPlatform()
    {
        if (GlobalConfig.Instance.platform == Platform.Steam)
        {
            // RestartAppIfNecessary returns true when the game was not launched through Steam and
            // Steam will relaunch it, so this process exits at once.
            if (Packsize.Test() && SteamAPI.RestartAppIfNecessary((AppId_t)SteamAppId))
            {
                Application.Quit();
                return;
            }

            try
            {
                // A false result means the Steam API could not attach to a running client; the
                // Steam client is opened, then the game quits.
                if (!SteamAPI.Init())
                {
                    TryOpenSteamClient();

                    Debug.LogError("SteamAPI_Init() failed.");
                    Application.Quit();
                    return;
                }
                else
                {
                    steamInitialized = true;

                    // On Steam the client is built with true and gets PathIPAuth for both path
                    // arguments; the other branches pass false, set user name and password first
                    // and pass PathIPLogin then PathIPAuth.
                    milaTorteam = new MilaTorSteam(true);
                    milaTorteam.Init(GlobalConfig.Instance.PathIPAuth, GlobalConfig.Instance.PathIPAuth, GlobalConfig.Instance.AppID,
                        StartCo, ResponseMsg);
                }
            }
            catch (System.DllNotFoundException e)
            {
                Debug.LogError(e);
            }

            if (steamInitialized)
            {
                cloundSaveManager.Init();

                // The save file is read and parsed as JSON; a null parse result, invalid JSON or
                // any read failure, such as a missing file, deletes the local data.
                string path = GameConst.EasySavePath;
                //check
                try
                {
                    // Example: Deserialize the JSON data to check if it's valid
                    object jsonObject = JsonConvert.DeserializeObject(File.ReadAllText(path));

                    // Check if the parsing was successful
                    if (jsonObject != null)
                    {
                        Debug.Log("JSON data loaded successfully!");
                    }
                    else
                    {
                        Debug.Log("Failed to load JSON data.");
                        cloundSaveManager.DeleteLocalData();
                    }
                }
                catch (JsonReaderException ex)
                {
                    Debug.Log($"Error: The data in the file is not valid JSON.");
                    cloundSaveManager.DeleteLocalData();
                }
                catch (Exception ex)
                {
                    Debug.Log("error:" + ex);
                    cloundSaveManager.DeleteLocalData();
                }

                CSteamID userId = SteamUser.GetSteamID();
                AppId_t appId = (AppId_t)SteamAppId; // 替换为你的应用ID

                // 检查当前用户是否订阅了此应用
                isSubscribed = SteamApps.BIsSubscribedApp(appId);
                // The user id is stored in DataManager only when the current account is subscribed
                // to the app.
                if (isSubscribed)
                {
                    DataManager.Instance.userId = userId.ToString();
                }

                // Applies only when Steam reports a country and no AppLanguage key has been saved,
                // so a stored choice is kept.
                SetLanguageBasedOnCountry();
            }
        }
        else if (GlobalConfig.Instance.platform == Platform.Epic)
        {
            // Epic ownership starts as NotOwner; the default branch leaves epicCheck unchanged.
            epicCheck = EpicCheckStatus.NotOwner;
            milaTorteam = new MilaTorSteam(false);
            milaTorteam.SetUserAndPw(GlobalConfig.Instance.StrUserName, GlobalConfig.Instance.StrPassWord);
            milaTorteam.Init(GlobalConfig.Instance.PathIPLogin, GlobalConfig.Instance.PathIPAuth,
                GlobalConfig.Instance.AppID,
                StartCo, ResponseMsg);
        }
        else // pc
        {
            milaTorteam = new MilaTorSteam(false);
            milaTorteam.SetUserAndPw(GlobalConfig.Instance.StrUserName, GlobalConfig.Instance.StrPassWord);
            milaTorteam.Init(GlobalConfig.Instance.PathIPLogin, GlobalConfig.Instance.PathIPAuth,
                GlobalConfig.Instance.AppID,
                StartCo, ResponseMsg);
        }
    }

    private static void TryOpenSteamClient()
    {
        try
        {
            // Exceptions are swallowed so a failure to open the Steam URL cannot stop the error
            // log and quit that follow.
            System.Diagnostics.Process.Start("steam://open/main");
        }
        catch
        {
        }
    }

    IEnumerator InitManagers()
    {
        // Stages share one wait object of 0.1 s, or 0 with skipWait; with four waits the default
        // sequence lasts at least 0.4 s.
        float _wait = .1f;
        if (GlobalConfig.Instance.skipWait)
        {
            _wait = 0;
        }

        var otherInitWait = new WaitForSeconds(_wait);

        yield return otherInitWait;
        try
        {
            LocalizationMgr.Instance.Init();
        }
        catch
        {
            LocalizationMgr.Instance.Init();
        }

        MediaPlayerManager.Instance.Init(2);

        yield return otherInitWait;
        AudioManager.Instance.Init();

        yield return otherInitWait;

        // Reading netManager and miniGameManager creates them through GetManager if nothing has
        // requested them yet.
        netManager.Init();

        miniGameManager.Init();
        // Listeners must use this exact message name; it is sent after networking and mini-games
        // are initialized but before the frame rate is set.
        MessageCenter.SendMessage("GloabManagerInstanceFinish");


        Application.targetFrameRate = GlobalConfig.Instance.targetFrameRate;
        Debug.Log("GameStart Finish Init Managers");
        yield return otherInitWait;
        // The callback runs while isInitFinish is still false, so managers first requested inside
        // it log no late-creation warning.
        init?.Invoke();
        isInitFinish = true;
    }

    public void SetLanguageBasedOnCountry()
    {
        // Needs Steam to be initialized, as InitPlatform ensures before calling this.
        string country = SteamUtils.GetIPCountry();

        if (!string.IsNullOrEmpty(country) && !ES3.KeyExists("AppLanguage"))
        {
            switch (country)
            {
                // 你需要对应的语言和国家
                case "CN": // 中文
                    LocalizationMgr.Instance.ChangeLanguage(1);
                    break;
                case "TW": // 台湾地区，使用繁体中文
                case "HK": // 香港特别行政区，使用繁体中文
                    LocalizationMgr.Instance.ChangeLanguage(2);
                    break;
                case "JP": // 日本
                    LocalizationMgr.Instance.ChangeLanguage(4);
                    break;
                case "KR": // 韩国
                    LocalizationMgr.Instance.ChangeLanguage(3);
                    break;
                // Any other country gets the same index as KR.
                default:
                    LocalizationMgr.Instance.ChangeLanguage(3);
                    break;
            }
        }
    }

    public void RegisterMessage()
    {
        MessageCenter.AddMsgListener("Scene_Init", OnInitScene);
    }

    public void UnregisterMessage()
    {
        MessageCenter.RemoveMsgListener("Scene_Init", OnInitScene);
    }

    public void OnInitScene(params object[] kv)
    {
        // kv[0] must be a boxed SceneEnum or the cast throws; the value is kept in sceneEnum.
        var sceneName = (SceneEnum)kv[0];
        sceneEnum = sceneName;
        Debug.Log($"OnInitScene SceneEnum:" + sceneName.ToString());
        switch (sceneName)
        {
            case SceneEnum.Match:
                break;
            case SceneEnum.Game:
                break;
            case SceneEnum.GameResult:
                break;
            case SceneEnum.UserGuide:
                break;
        }
    }

    void OnDestroy()
    {
        // Destroys the network client, clears its CoAction and MsgRepAction delegates and drops
        // the reference before unsubscribing from Scene_Init.
        if (milaTorteam != null)
        {
            milaTorteam.Destroy();
            milaTorteam.CoAction = null;
            milaTorteam.MsgRepAction = null;
            milaTorteam = null;
        }

        UnregisterMessage();
    }

    public CommonPoolManager poolManager => GetManager<CommonPoolManager>();
    public ResourceManager resourceManager => GetManager<ResourceManager>();
    public CSceneManager sceneManager => GetManager<CSceneManager>();
    public EffectManager effectManager => GetManager<EffectManager>();
    public NetManager netManager => GetManager<NetManager>();
    public MiniGameManager miniGameManager => GetManager<MiniGameManager>();
    public VideoManager videoManager => GetManager<VideoManager>();
    public TaskManager TaskManager => GetManager<TaskManager>();
    public QTEManager qteManager => GetManager<QTEManager>();
    public AchievementManager achievementManager => GetManager<AchievementManager>();
    public HTTPManager httpManager => GetManager<HTTPManager>();
    public CloundSaveManager cloundSaveManager => GetManager<CloundSaveManager>();
    public ConditionManager conditionManager => GetManager<ConditionManager>();

    /// <summary>
    /// Example: the first read of netManager finds no NetManager key, builds a child GameObject
    /// named NetManager, runs its Create and stores it; later reads return that same instance.
    /// </summary>
    private T GetManager<T>() where T : ManagerBase
    {
        string uuid = typeof(T).Name;
        if (!dictManager.ContainsKey(uuid))
        {
            if (isInitFinish)
            {
                Debug.LogWarning("Create New Manager After InitScene: " + uuid);
            }

            dictManager.Add(uuid, CreateManager<T>());
        }

        return dictManager[uuid] as T;
    }

    /// <summary>
    /// An unknown name does nothing; otherwise the entry is dropped, then the manager's OnClear
    /// runs through Clear.
    /// </summary>
    private void ReleaseManager(string uuid)
    {
        if (!dictManager.ContainsKey(uuid))
        {
            return;
        }

        var info = dictManager[uuid];
        dictManager.Remove(uuid);
        info.Clear();
    }

    T CreateManager<T>() where T : ManagerBase
    {
        GameObject obj = new GameObject(typeof(T).Name);
        var info = obj.AddComponent<T>();
        // Parenting under this object ties the manager's lifetime to the singleton; Create then
        // registers its messages and runs OnCreate before the instance is stored.
        info.transform.SetParent(transform);
        info.Create();
        return info;
    }

    /// <summary>
    /// Static, so SendServerMsg calls from different threads go through one lock.
    /// </summary>
    private static readonly object lockObj = new object();

    public void SendServerMsg(int nMsgID, HTTPMethods method, string data, string strApi)
    {
        lock (lockObj)
        {
            milaTorteam.SendServerMsg(nMsgID, method, data, strApi);
        }
    }

    public void SendServerMsgAct(int nMsgID, HTTPMethods method, string data, string strApi,
        UnityAction<GameServerRet> _act = null)
    {
        milaTorteam.SendServerMsg(nMsgID, method, data, strApi, _act);
    }

    /// <summary>
    /// 模块化加载，开启协程
    /// </summary>
    public void StartCo(IEnumerator routine)
    {
        StartCoroutine(routine);
    }

    /// <summary>
    /// 驱动消息逻辑
    /// </summary>
    public void ResponseMsg(int nMsgNameID, string strRes)
    {
        // Every server reply goes to NetManager, creating it on first use.
        netManager.ResponseMsg(nMsgNameID, strRes);
    }

    private MilaTorSteam milaTorteam;
    public EpicCheckStatus epicCheck;
    public SceneEnum sceneEnum;
    public bool isCheck;

    public void Update()
    {
        // Callbacks are pumped once per frame, only on Steam and only after a successful init.
        if (GlobalConfig.Instance.platform == Platform.Steam)
        {
            if (steamInitialized)
            {
                SteamAPI.RunCallbacks();
            }
        }
    }

    public void CheckAc()
    {
        // Prints every achievement id from 1 to 70 missing from unlockAchievementList; with 1 and
        // 2 unlocked it prints 3 through 70.
        for (int i = 1; i <= 70; i++)
        {
            if (!DataManager.Instance.unlockAchievementList.Contains(i))
            {
                print(i);
            }
        }
    }

    public enum EpicCheckStatus
    {
        NotOwner = 0,
        Checking = 1,
        Onwered = 2,
    }
}
