/*
 * Keeps the local save file in step with Steam Remote Storage, using the file name of
 * GameConst.EasySavePath: Init downloads it and SaveToSteamCloud uploads the local bytes. A
 * leftover backup file wins over the cloud copy. It is restored and deleted, and the restored save
 * is uploaded instead of downloading. The Epic methods here only handle that backup case or read
 * the file.
 */
using System;
using System.IO;
using Steamworks;
using UnityEngine;
public class CloundSaveManager : ManagerBase
{
    public void Init()
    {
        LoadFromSteamCloud(Path.GetFileName(GameConst.EasySavePath));
    }

    public void SaveToSteamCloud(string filePath)
    {
        if (SteamManager.Initialized && File.Exists(filePath))
        {
            byte[] data = File.ReadAllBytes(filePath);
            // The cloud name is always the file name of EasySavePath, whichever filePath supplied
            // the bytes.
            SteamRemoteStorage.FileWrite(Path.GetFileName(GameConst.EasySavePath), data, data.Length);
        }
    }

    /// <summary>
    /// Restores the save from Steam Cloud into persistentDataPath; an empty or missing cloud file
    /// deletes the local save, a failed read keeps it.
    /// </summary>
    public void LoadFromSteamCloud(string fileName)
    {
        if (!SteamManager.Initialized)
        {
            Debug.LogError("SteamManager instance is not available.");
            return;
        }
        //存在备份文件说明上次存档未完成，使用备份文件
        if (DataManager.Instance.IsBackupFileExists())
        {
            Debug.Log("存在备份文件，使用本地存档");
            DataManager.Instance.RestoreBackup();
            DataManager.Instance.DeleteBackupFile();
            // Uploading right away makes the cloud copy match the restored local save.
            MonoSingleton<GlobalManager>.Instance.cloundSaveManager.SaveToSteamCloud(GameConst.EasySavePath);
            return;
        }

        // 获取文件大小
        int fileSize = SteamRemoteStorage.GetFileSize(fileName);

        if (fileSize <= 0)
        {
            Debug.LogWarning("No data found in Steam Cloud or file is empty.");
            DeleteLocalData();
            return;
        }

        // 创建一个字节数组来读取文件
        byte[] data = new byte[fileSize];
        var length = SteamRemoteStorage.FileRead(fileName, data, fileSize);
        // Any positive byte count is treated as success and overwrites the local file of that name
        // in persistentDataPath.
        if (length > 0)
        {
            File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, data);
            Debug.Log("Successfully loaded data from Steam Cloud.");
        }
        else
        {
            Debug.Log("Failed to load data from Steam Cloud.");
        }
    }

    public void SaveToEpicClound(string filePath)
    {
        try
        {
            if (File.Exists(filePath))
            {
                var json = File.ReadAllText(filePath);
            }
            else
            {
                Debug.LogError("File not found: " + filePath);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Failed to save data to Epic Cloud：" + e);
        }
    }

    public void LoadFromEpicCloud(string fileName)
    {
        //存在备份文件说明上次存档未完成，使用备份文件
        if (DataManager.Instance.IsBackupFileExists())
        {
            Debug.Log("存在备份文件，使用本地存档");
            DataManager.Instance.RestoreBackup();
            DataManager.Instance.DeleteBackupFile();
            MonoSingleton<GlobalManager>.Instance.cloundSaveManager.SaveToEpicClound(GameConst.EasySavePath);
            return;
        }
        print("游戏成功读档");
    }

    private void OnDownloadFileFinished(string fileName)
    {
    }

    public void DeleteFile(string fileName)
    {
    }

    public void DeleteLocalData()
    {
        string filePath = GameConst.EasySavePath;
        try
        {
            // Any exception while deleting is swallowed, so a failed delete leaves the file in
            // place and logs nothing.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                Debug.Log("删除SaveFile.es3");
            }
            else
            {
                Debug.Log("不存在SaveFile.es3");
            }
        }
        catch (Exception)
        {

        }
    }
}
