/*
 * Keeps one shared table of LanguageItemCfg records keyed by ID, filled from a DynamicPacket and
 * read through ID lookups. The instance is created on first access to Instance. Deserialize must
 * run before lookups return anything, and each record reads its own fields from the packet.
 */
using UnityEngine;
using System.Collections.Generic;
public class LanguageItemCfgMgr
{
    private static LanguageItemCfgMgr mInstance;
    public static LanguageItemCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new LanguageItemCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, LanguageItemCfg> mDict = new Dictionary<int, LanguageItemCfg>();
    public Dictionary<int, LanguageItemCfg> Dict
    {
        get { return mDict; }
    }
    public void Deserialize(DynamicPacket packet)
    {
        // A count of zero or less adds nothing.
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new LanguageItemCfg();
            data.Deserialize(packet);
            // A repeated ID replaces the earlier record, so the last one in the packet wins.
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
    public LanguageItemCfg GetDataByID(int id)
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
