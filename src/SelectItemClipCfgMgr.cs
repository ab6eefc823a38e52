/*
 * Keeps the clip item rows in one shared table keyed by ID, created lazily on first access.
 * Deserialize reads a row count from the packet, then that many rows in order; GetDataByID gives
 * null for an absent ID.
 */
using System.Collections.Generic;

public class SelectItemClipCfgMgr
{
    private static SelectItemClipCfgMgr mInstance;
    public static SelectItemClipCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SelectItemClipCfgMgr();
            }
            return mInstance;
        }
    }

    private Dictionary<int, SelectItemClipCfg> mDict = new Dictionary<int, SelectItemClipCfg>();
    public Dictionary<int, SelectItemClipCfg> Dict
    {
        get
        {
            return mDict;
        }
    }

    public void Deserialize(DynamicPacket packet)
    {
        int count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            SelectItemClipCfg data = new SelectItemClipCfg();
            data.Deserialize(packet);
            // Indexer assignment, so a repeated ID overwrites the earlier row instead of throwing.
            mDict[data.ID] = data;
        }
    }

    public SelectItemClipCfg GetDataByID(int id)
    {
        SelectItemClipCfg data;
        mDict.TryGetValue(id, out data);
        return data;
    }

    public bool TableContainID(int id)
    {
        return mDict.ContainsKey(id);
    }
}
