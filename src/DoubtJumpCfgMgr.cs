/*
 * Stores DoubtJumpCfg rows in a singleton's ID-keyed dictionary, filled from the packet by
 * Deserialize and read by GetDataByID and TableContainID.
 */
using System.Collections.Generic;
public class DoubtJumpCfgMgr {
  private static DoubtJumpCfgMgr mInstance;
  public static DoubtJumpCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new DoubtJumpCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, DoubtJumpCfg> mDict = new Dictionary<int, DoubtJumpCfg>();
  public Dictionary<int, DoubtJumpCfg> Dict=> mDict;
  public void Deserialize(DynamicPacket packet)
  {
    // Example: count 2 with two rows both of ID 4 consumes six ints after the count and leaves one
    // entry, the second row.
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      DoubtJumpCfg data = new DoubtJumpCfg();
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
  /// Returns null when the ID is missing.
  /// </summary>
  public DoubtJumpCfg GetDataByID(int id)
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
