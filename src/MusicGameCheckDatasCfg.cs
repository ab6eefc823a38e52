/*
 * Loads a small table of per-difficulty coefficients, each with a float value and a remark, into a
 * shared dictionary keyed by difficulty ID. MusicGameCheckDatasCfgMgr.Instance is created on first
 * use and filled by Deserialize.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicGameCheckDatasCfg
{
    /// <summary>
    /// 难度ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 系数，可调整mission的生成机制
    /// </summary>
    public float Value;
    /// <summary>
    /// 备注
    /// </summary>
    public string Remark;
    /// <summary>
    /// Reads ID as an Int32, Value as a float and Remark as a string, in that order.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Value = packet.PackReadFloat();
        Remark = packet.PackReadString();
    }
}
public class MusicGameCheckDatasCfgMgr
{
    private static MusicGameCheckDatasCfgMgr mInstance;
    public static MusicGameCheckDatasCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MusicGameCheckDatasCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, MusicGameCheckDatasCfg> mDict = new Dictionary<int, MusicGameCheckDatasCfg>();
    public Dictionary<int, MusicGameCheckDatasCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// A count of zero or less reads no rows; a repeated ID replaces the stored row.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new MusicGameCheckDatasCfg();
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
    /// Missing IDs give null, so callers must handle a difficulty that was never loaded.
    /// </summary>
    public MusicGameCheckDatasCfg GetDataByID(int id)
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
