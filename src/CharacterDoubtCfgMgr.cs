/*
 * Keeps every CharacterDoubtCfg row in one ID-keyed dictionary owned by a singleton made on first
 * Instance access; ConfigManager.Deserialize fills it, and the lookups read it later.
 */
using System.Collections.Generic;
public class CharacterDoubtCfgMgr {
  private static CharacterDoubtCfgMgr mInstance;
  public static CharacterDoubtCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new CharacterDoubtCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, CharacterDoubtCfg> mDict = new Dictionary<int, CharacterDoubtCfg>();
  public Dictionary<int, CharacterDoubtCfg> Dict=> mDict;
  /// <summary>
  /// Reads a row count, then that many rows; a row whose ID is already present replaces the earlier
  /// one, and a count of zero or less reads nothing.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      CharacterDoubtCfg data = new CharacterDoubtCfg();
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
  public CharacterDoubtCfg GetDataByID(int id)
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
