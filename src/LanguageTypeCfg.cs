/*
 * Defines one row of the language-type table and a singleton manager that loads rows from a
 * DynamicPacket into a dictionary keyed by ID. The manager reads a count, then has each new
 * LanguageTypeCfg read its own fields in turn. The packet must therefore hold exactly that many
 * rows in this field order.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageTypeCfg
{
    /// <summary>
    /// ID
    /// </summary>
    public int 	ID;
    /// <summary>
    /// 描述
    /// </summary>
    public string 	Desc;
    /// <summary>
    /// 是否采用
    /// </summary>
    public int 	IsUse;
    /// <summary>
    /// Reads ID, Desc and IsUse in that order; any change here must match how the packet was
    /// written, or every later row is misread.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Desc = packet.PackReadString();
        IsUse = packet.PackReadInt32();
    }
}
public class LanguageTypeCfgMgr
{
    private static LanguageTypeCfgMgr mInstance;
    public static LanguageTypeCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new LanguageTypeCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, LanguageTypeCfg> mDict = new Dictionary<int, LanguageTypeCfg>();
    public Dictionary<int, LanguageTypeCfg> Dict
    {
        get { return mDict; }
    }
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new LanguageTypeCfg();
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
    public LanguageTypeCfg GetDataByID(int id)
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
