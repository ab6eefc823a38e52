/*
 * Holds timed music-game entries, each with a type, a start and end time and a speed, and loads
 * them by ID into MusicGameCfgMgr's shared dictionary. Rows are read back to back from one packet
 * after a leading count.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicGameCfg
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 类型
    /// </summary>
    public int Type;
    /// <summary>
    /// 出现时间
    /// </summary>
    public float Time;
    /// <summary>
    /// 结束时间
    /// </summary>
    public float EndTime;
    /// <summary>
    /// 速度
    /// </summary>
    public int Speed;
    /// <summary>
    /// Reads int, int, float, float, int; Time and EndTime must have been written as floats, or
    /// every later value shifts.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Type = packet.PackReadInt32();
        Time = packet.PackReadFloat();
        EndTime = packet.PackReadFloat();
        Speed = packet.PackReadInt32();
    }
}
public class MusicGameCfgMgr
{
    private static MusicGameCfgMgr mInstance;
    public static MusicGameCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MusicGameCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, MusicGameCfg> mDict = new Dictionary<int, MusicGameCfg>();
    public Dictionary<int, MusicGameCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// Duplicate IDs keep the last row, and existing entries are kept across calls.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new MusicGameCfg();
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
    /// Returns null for a missing ID.
    /// </summary>
    public MusicGameCfg GetDataByID(int id)
    {
        if (mDict.ContainsKey(id))
            return mDict[id];
        return null;
    }
    public bool TableContainID(int id)
    {
        if (mDict.ContainsKey(id))
            return true;
        return false;
    }
}
