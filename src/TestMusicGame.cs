/*
 * A debug driver for the music game. Awake starts loading the config, and keys 1 to 4 read the
 * game info, start the game, end the game and open the settings panel. Key 1 should run before key
 * 2, since StartGame can only use what ReadGameInfos has loaded.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class TestMusicGame : SerializedMonoBehaviour
{
    public MusicGameMgr musicGameMgr;

    void Awake()
    {
        StartCoroutine(ConfigManager.LoadConfig(PathTools.GetAssetStreamPath(GameConst.ConfigData_ResPath)));

    }
    void Start()
    {


    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Test1();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Test2();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Test3();
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Test4();
        }
    }

    public void Test1()
    {
        musicGameMgr.ReadGameInfos();
    }

    private void Test2()
    {
        musicGameMgr.StartGame();
    }

    private void Test3()
    {
        musicGameMgr.EndGame();
    }

    private void Test4()
    {
        SUIFW.UIManager.Instance.ShowUIForms(UIConst.SettingPanel);
    }
}
