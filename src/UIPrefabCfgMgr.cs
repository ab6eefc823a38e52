/*
 * Maps form config IDs to their name and prefab key: Deserialize fills a dictionary on the single
 * lazily built instance from a packet's count and rows, and the lookups read that dictionary.
 */
using System.Collections.Generic;

public class UIPrefabCfgMgr
{
    private static UIPrefabCfgMgr mInstance;
    public static UIPrefabCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new UIPrefabCfgMgr();
            }
            return mInstance;
        }
    }

    private Dictionary<int, UIPrefabCfg> mDict = new Dictionary<int, UIPrefabCfg>();
    public Dictionary<int, UIPrefabCfg> Dict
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
            UIPrefabCfg data = new UIPrefabCfg();
            data.Deserialize(packet);
            mDict[data.ID] = data;
        }
    }

    public UIPrefabCfg GetDataByID(int id)
    {
        UIPrefabCfg data;
        mDict.TryGetValue(id, out data);
        // Null when the ID is absent, so callers must check it before reading Name or Path.
        return data;
    }

    public bool TableContainID(int id)
    {
        return mDict.ContainsKey(id);
    }
}
