using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

//获取通用主界面可用的管理基类，类名与预设体名字保持一致
public class GameInit : SUIFW.BaseUIForms
{
    bool isClearData;
    void Awake()
    {


        gameObject.AddComponent<MaintainAspectRatio>();

        StartCoroutine(LoadConfig());

        Debug.Log("GameInit Finish Awake");
    }


    public void OnEnable()
    {
        MessageCenter.AddMsgListener("ClearData", OnClearData);
    }
    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("ClearData", OnClearData);
    }


    void OnClearData(object[] kv)
    {
        // Quitting still triggers OnApplicationQuit below; isClearData keeps its cloud save from
        // writing the wiped data back, and its cleanup runs after this wipe.
        GlobalManager.Instance.achievementManager.ClearAllSteamAchievements();
        
        DeleteCloudData();
      
        isClearData = true;
        Application.Quit();
    }


    /// <summary>
    /// 删除Steam云端文件
    /// </summary>
    public void DeleteCloudData()
    {
        // 获取云端文件数量
        int fileCount = SteamRemoteStorage.GetFileCount();

        // 遍历文件并删除; from the last index down, as a delete shifts the indices of the files
        // after it.
        for (int i = fileCount - 1; i >= 0; i--)
        {
            int fileSize;
            string fileName = SteamRemoteStorage.GetFileNameAndSize(i, out fileSize);
            if (SteamRemoteStorage.FileDelete(fileName))
            {
                Debug.Log($"Deleted cloud file:{fileName} ");
            }
            else
            {
                Debug.Log($"Failed to Deleted cloud file:{fileName} ");
            }
        }

        // 检查是否完成云同步
        if (SteamRemoteStorage.IsCloudEnabledForApp())
        {
            Debug.Log("Cloud sync complete");
        }
        else
        {
            Debug.LogError("Cloud sync not complete");
        }

        // 获取相对路径
        string relativePath = System.IO.Path.Combine(new string[] { GameConst.EasySavePath });

        // Any exception while deleting is caught and dropped; a missing file is only logged.
        try
        {

            // 检查文件是否存在
            if (File.Exists(relativePath))
            {
                // 删除文件
                File.Delete(relativePath);
  
            }
            else
            {
                Debug.LogError("不存在SaveFile.es3");
            }
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// 加载配置文件
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadConfig()
    {
        yield return ConfigManager.LoadConfig(PathTools.GetAssetStreamPath(GameConst.ConfigData_ResPath));

        // The first screen and local data wait until GlobalManager invokes this callback, which is
        // set only after the config has loaded; the screen is shown before local data is
        // initialised.
        GlobalManager.Instance.init = ()=>
        {
            OnGloabManagerInstanceFinish(null);

            DataManager.Instance.InitLocalData();
        };
    }

    void OnGloabManagerInstanceFinish(params object[] kv)
    {
        // Priority: text game first, then LoginPanel when the start panel is skipped, otherwise
        // StartPanel.
        if (GlobalConfig.Instance.isEnterTextGame)
        {
            SUIFW.UIManager.Instance.ShowUIForms("MainPanel");
        }
        else if (GlobalConfig.Instance.isSkipStartPanel)
        {
            SUIFW.UIManager.Instance.ShowUIForms(UIConst.LoginPanel);
        }
        else
        {
            SUIFW.UIManager.Instance.ShowUIForms("StartPanel");
        }
      
    }
 

    /// <summary>
    /// Steam Cloud is used whenever Steam is initialised; Epic only otherwise, and only when the
    /// platform is Epic. After a data wipe nothing is saved. The temp video folder is removed
    /// after the save.
    /// </summary>
    void OnApplicationQuit()
    {
        //当游戏退出时将数据存放至 SteamCloud 以及本地
        if (!isClearData && GlobalManager.Instance.steamInitialized)
        {
            GlobalManager.Instance.cloundSaveManager.SaveToSteamCloud(GameConst.EasySavePath);
        }
        else if(!isClearData && GlobalConfig.Instance.platform == Platform.Epic)
        {
            GlobalManager.Instance.cloundSaveManager.SaveToEpicClound(GameConst.EasySavePath);
        }


        DeleteDirectory(GameConst.TempVideoPath);
    }

    void DeleteDirectory(string path)
    {
        // A missing folder is only logged; a delete failure is logged, not thrown.
        if (Directory.Exists(path))
        {
            try
            {
                Directory.Delete(path, true); // 第二个参数 true 表示递归删除子文件夹和文件
                Debug.Log("Deleted folder: " + path);
            }
            catch (Exception ex)
            {
                Debug.Log("Failed to delete folder: " + path + "\\n" + ex.Message);
            }
        }
        else
        {
            Debug.Log("The specified folder does not exist: " + path);
        }
    }

    /// <summary>
    /// 给文件夹和文件去掉ReadOnly
    /// </summary>
    /// <param name="dirPath"></param>
    /// <returns></returns>
    public bool SetNotReadOnly(string dirPath)
    {
        // Only subdirectories are walked, so files directly in dirPath keep their attributes; any
        // exception, including a missing dirPath, returns false.
        try
        {
            //check Child directory
            foreach (string dir in Directory.GetDirectories(dirPath, "*.*", SearchOption.AllDirectories))
            {
                if (Directory.Exists(dir))
                {
                    DirectoryInfo info = new(dir)
                    {
                        Attributes = 0
                    };
                    foreach (string file in Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories))
                    {
                        File.SetAttributes(file, FileAttributes.Normal);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            return false;
        }
        return true;
    }
}
