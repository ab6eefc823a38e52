/*
 * A lazily created table of RankCfg rows keyed by ID, filled from the config packet and looked up
 * by ID.
 */
using System.Collections.Generic;

public class RankCfgMgr
{
    private static RankCfgMgr mInstance;
    public static RankCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new RankCfgMgr();
            }
            return mInstance;
        }
    }

    private Dictionary<int, RankCfg> mDict = new Dictionary<int, RankCfg>();
    public Dictionary<int, RankCfg> Dict
    {
        get
        {
            return mDict;
        }
    }

    public void Deserialize(DynamicPacket packet)
    {
        // The packet holds an int32 count, then that many rows, which RankCfg reads itself.
        int count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            RankCfg data = new RankCfg();
            data.Deserialize(packet);
            // Rows are assigned by indexer, so a repeated ID keeps the later row, and the table is
            // never cleared between calls.
            mDict[data.ID] = data;
        }
    }

    public RankCfg GetDataByID(int id)
    {
        RankCfg data;
        // An unknown id leaves data null.
        mDict.TryGetValue(id, out data);
        return data;
    }

    public bool TableContainID(int id)
    {
        return mDict.ContainsKey(id);
    }
}
