/*
 * Gives one shared, lazily built instance that maps ID to CommonPoolCfg; Deserialize loads rows
 * from the packet and GetDataByID returns them.
 */
using System.Collections.Generic;
public class CommonPoolCfgMgr {
  private static CommonPoolCfgMgr mInstance;
  public static CommonPoolCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new CommonPoolCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, CommonPoolCfg> mDict = new Dictionary<int, CommonPoolCfg>();
  /// <summary>
  /// Dict exposes the live dictionary, not a copy.
  /// </summary>
  public Dictionary<int, CommonPoolCfg> Dict=> mDict;
  public void Deserialize(DynamicPacket packet)
  {
    // The leading int is the row count; each row then reads itself, and a repeated ID keeps only
    // the last row read.
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      CommonPoolCfg data = new CommonPoolCfg();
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
  public CommonPoolCfg GetDataByID(int id)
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
