/*
 * Loads album entries into a shared dictionary keyed by ID through PhotoAlbumCfgMgr.Instance. Each
 * entry has a name, a cover path, a video path and a language ID for the locked description.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhotoAlbumCfg
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 名字
    /// </summary>
    public string Name;
    /// <summary>
    /// 封面
    /// </summary>
    public string CoverPath;
    /// <summary>
    /// 视频
    /// </summary>
    public string VideoPath;
    /// <summary>
    /// 封面未解锁时的描述
    /// </summary>
    public int UnlockDescLanguageId;
    /// <summary>
    /// Reads an Int32, three strings, then an Int32; changing the order shifts every later row.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Name = packet.PackReadString();
        CoverPath = packet.PackReadString();
        VideoPath = packet.PackReadString();
        UnlockDescLanguageId = packet.PackReadInt32();
    }
}
public class PhotoAlbumCfgMgr
{
    private static PhotoAlbumCfgMgr mInstance;
    public static PhotoAlbumCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new PhotoAlbumCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, PhotoAlbumCfg> mDict = new Dictionary<int, PhotoAlbumCfg>();
    /// <summary>
    /// Exposes the live dictionary; callers can enumerate all loaded entries through it.
    /// </summary>
    public Dictionary<int, PhotoAlbumCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// Reads a count, then that many rows; an ID seen again replaces the earlier row, and nothing
    /// already loaded is cleared.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new PhotoAlbumCfg();
            data.Deserialize(packet);
            if (mDict.ContainsKey(data.ID))
            {
                mDict[data.ID] = data;
            }
            else
            {
                mDict.Add(data.ID, data);
            }
        }
    }
    /// <summary>
    /// Returns null for an ID that no packet contained.
    /// </summary>
    public PhotoAlbumCfg GetDataByID(int id)
    {
        if (mDict.ContainsKey(id))
            return mDict[id];
        return null;
    }
    /// <summary>
    /// Makes the same key test as GetDataByID.
    /// </summary>
    public bool TableContainID(int id)
    {
        if (mDict.ContainsKey(id))
            return true;
        return false;
    }
}
