/*
 * Keeps DeadPanelCfg rows by ID in a singleton created when Instance is first read; ConfigManager
 * fills it through Deserialize from the shared packet.
 */
using System.Collections.Generic;
public class DeadPanelCfgMgr {
  private static DeadPanelCfgMgr mInstance;
  public static DeadPanelCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new DeadPanelCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, DeadPanelCfg> mDict = new Dictionary<int, DeadPanelCfg>();
  public Dictionary<int, DeadPanelCfg> Dict=> mDict;
  public void Deserialize(DynamicPacket packet)
  {
    // A count of 0 reads no rows and leaves the packet just past this int for the next table.
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      DeadPanelCfg data = new DeadPanelCfg();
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
  public DeadPanelCfg GetDataByID(int id)
  {
    if (mDict.ContainsKey(id))
    {
        return mDict[id];
    }
    return null;
  }
  /// <summary>
  /// Gives the same result as mDict.ContainsKey(id).
  /// </summary>
  public bool TableContainID(int id)
  {
    if (mDict.ContainsKey(id))
    {
      return true;
    }
    return false;
  }
}
