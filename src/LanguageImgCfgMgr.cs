/*
 * Holds LanguageImgCfg rows keyed by ID in a singleton made on first Instance access;
 * ConfigManager.Deserialize loads it and the lookups read it.
 */
using System.Collections.Generic;
public class LanguageImgCfgMgr {
  private static LanguageImgCfgMgr mInstance;
  public static LanguageImgCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new LanguageImgCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, LanguageImgCfg> mDict = new Dictionary<int, LanguageImgCfg>();
  public Dictionary<int, LanguageImgCfg> Dict=> mDict;
  /// <summary>
  /// Not cleared first, so a reload keeps old IDs and overwrites matching ones; a count of zero or
  /// less reads nothing further.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      LanguageImgCfg data = new LanguageImgCfg();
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
  public LanguageImgCfg GetDataByID(int id)
  {
    if (mDict.ContainsKey(id))
    {
        return mDict[id];
    }
    return null;
  }
  /// <summary>
  /// Returns the same result as mDict.ContainsKey(id).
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
