/*
 * Holds every task row by ID in one lazily created instance; the rows come from a packet as a
 * count followed by that many rows.
 */
using System.Collections.Generic;

public class TaskCfgMgr
{
    private static TaskCfgMgr mInstance;
    public static TaskCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new TaskCfgMgr();
            }
            return mInstance;
        }
    }

    private Dictionary<int, TaskCfg> mDict = new Dictionary<int, TaskCfg>();
    /// <summary>
    /// Returns the live dictionary, so changes made through it show up in every later lookup.
    /// </summary>
    public Dictionary<int, TaskCfg> Dict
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
            TaskCfg data = new TaskCfg();
            data.Deserialize(packet);
            // For a duplicated ID the last row read wins.
            mDict[data.ID] = data;
        }
    }

    public TaskCfg GetDataByID(int id)
    {
        TaskCfg data;
        mDict.TryGetValue(id, out data);
        return data;
    }

    public bool TableContainID(int id)
    {
        return mDict.ContainsKey(id);
    }
}
