/*
 * Holds the CharacterLoveCfg rows in a dictionary keyed by ID inside a lazily created singleton,
 * filled once ConfigManager passes the shared packet to Deserialize.
 */
using System.Collections.Generic;
public class CharacterLoveCfgMgr {
  private static CharacterLoveCfgMgr mInstance;
  public static CharacterLoveCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new CharacterLoveCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, CharacterLoveCfg> mDict = new Dictionary<int, CharacterLoveCfg>();
  public Dictionary<int, CharacterLoveCfg> Dict=> mDict;
  /// <summary>
  /// Does not clear mDict, so a second load merges: rows 1 and 2 followed by rows 2 and 3 leave 1,
  /// the new 2, and 3.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      CharacterLoveCfg data = new CharacterLoveCfg();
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
  public CharacterLoveCfg GetDataByID(int id)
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
