/*
 * Loads the frame-effect rows from a packet into a dictionary on a lazily made single instance,
 * then answers lookups by ID.
 */
using System.Collections.Generic;

public class SequenceEffectCfgMgr
{
    private static SequenceEffectCfgMgr mInstance;
    public static SequenceEffectCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SequenceEffectCfgMgr();
            }
            return mInstance;
        }
    }

    private Dictionary<int, SequenceEffectCfg> mDict = new Dictionary<int, SequenceEffectCfg>();
    public Dictionary<int, SequenceEffectCfg> Dict
    {
        get
        {
            return mDict;
        }
    }

    /// <summary>
    /// The dictionary is never cleared, so a second call merges the new rows into those already
    /// held; a count of zero reads nothing more.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        int count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            SequenceEffectCfg data = new SequenceEffectCfg();
            data.Deserialize(packet);
            mDict[data.ID] = data;
        }
    }

    public SequenceEffectCfg GetDataByID(int id)
    {
        SequenceEffectCfg data;
        // TryGetValue leaves data null on a miss, and that null is returned.
        mDict.TryGetValue(id, out data);
        return data;
    }

    public bool TableContainID(int id)
    {
        return mDict.ContainsKey(id);
    }
}
