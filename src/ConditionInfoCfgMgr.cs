/*
 * Owns the ConditionInfoCfg table: a singleton built on first use whose ID-keyed dictionary
 * Deserialize fills and GetDataByID and TableContainID query.
 */
using System.Collections.Generic;
public class ConditionInfoCfgMgr {
  private static ConditionInfoCfgMgr mInstance;
  public static ConditionInfoCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new ConditionInfoCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, ConditionInfoCfg> mDict = new Dictionary<int, ConditionInfoCfg>();
  public Dictionary<int, ConditionInfoCfg> Dict=> mDict;
  /// <summary>
  /// Rows are added or overwritten by ID and never removed, so loading twice keeps IDs that only
  /// the first load had.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      ConditionInfoCfg data = new ConditionInfoCfg();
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
  /// Null is returned only for an absent ID, since Deserialize never stores a null row.
  /// </summary>
  public ConditionInfoCfg GetDataByID(int id)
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
