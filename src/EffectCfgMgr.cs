/*
 * Keeps every EffectCfg row in a dictionary keyed by ID, inside a singleton made on first access;
 * Deserialize fills it and the lookup methods read it.
 */
using System.Collections.Generic;
public class EffectCfgMgr {
  private static EffectCfgMgr mInstance;
  public static EffectCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new EffectCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, EffectCfg> mDict = new Dictionary<int, EffectCfg>();
  public Dictionary<int, EffectCfg> Dict=> mDict;
  /// <summary>
  /// Rows accumulate across calls: IDs already present are overwritten, new ones added, none
  /// removed.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      EffectCfg data = new EffectCfg();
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
  /// Returns null for a missing ID.
  /// </summary>
  public EffectCfg GetDataByID(int id)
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
