/*
 * Owns the InventoryInfoCfg table as a singleton created on first use, with a dictionary keyed by
 * ID that Deserialize fills and the lookups read.
 */
using System.Collections.Generic;
public class InventoryInfoCfgMgr {
  private static InventoryInfoCfgMgr mInstance;
  public static InventoryInfoCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new InventoryInfoCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, InventoryInfoCfg> mDict = new Dictionary<int, InventoryInfoCfg>();
  public Dictionary<int, InventoryInfoCfg> Dict=> mDict;
  /// <summary>
  /// Reads the count, then that many rows; duplicate IDs keep the last row, and nothing is cleared
  /// before reading.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      InventoryInfoCfg data = new InventoryInfoCfg();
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
  /// Gives null when the ID is absent.
  /// </summary>
  public InventoryInfoCfg GetDataByID(int id)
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
