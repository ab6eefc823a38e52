/*
 * Stores GoldGameCfg rows by ID in a lazily made singleton whose Deserialize reads them from the
 * packet and whose lookups return them.
 */
using System.Collections.Generic;
public class GoldGameCfgMgr {
  private static GoldGameCfgMgr mInstance;
  public static GoldGameCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new GoldGameCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, GoldGameCfg> mDict = new Dictionary<int, GoldGameCfg>();
  public Dictionary<int, GoldGameCfg> Dict=> mDict;
  public void Deserialize(DynamicPacket packet)
  {
    // Example: count 2 with IDs 10 and 11 reads two rows of five values each and adds two entries.
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      GoldGameCfg data = new GoldGameCfg();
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
  /// Returns null for an unknown ID.
  /// </summary>
  public GoldGameCfg GetDataByID(int id)
  {
    if (mDict.ContainsKey(id))
    {
        return mDict[id];
    }
    return null;
  }
  public bool TableContainID(int id)
  {
    if (mDict.ContainsKey(id))
    {
      return true;
    }
    return false;
  }
}
