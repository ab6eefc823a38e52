/*
 * Loads timed music-game entries for a separate table that uses the same five-field row layout as
 * MusicGameCfg, keyed by ID in MusicGame_EasyCfgMgr's shared dictionary. The two tables live in
 * different managers, so loading one does not fill the other.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicGame_EasyCfg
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
    /// The field order int, int, float, float, int must match the packet exactly; one wrong read
    /// misaligns every following row.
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
public class MusicGame_EasyCfgMgr
{
    private static MusicGame_EasyCfgMgr mInstance;
    public static MusicGame_EasyCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MusicGame_EasyCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, MusicGame_EasyCfg> mDict = new Dictionary<int, MusicGame_EasyCfg>();
    public Dictionary<int, MusicGame_EasyCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// Adds or overwrites entries without clearing the dictionary; with IDs 4, 4 only the second
    /// row remains.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new MusicGame_EasyCfg();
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
    /// Returns null when the ID is absent.
    /// </summary>
    public MusicGame_EasyCfg GetDataByID(int id)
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
