/*
 * Holds GameResultCfg rows keyed by ID in a lazily created singleton; ConfigManager.Deserialize
 * fills it, then GetDataByID returns a row or null.
 */
using System.Collections.Generic;
public class GameResultCfgMgr {
  private static GameResultCfgMgr mInstance;
  public static GameResultCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new GameResultCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, GameResultCfg> mDict = new Dictionary<int, GameResultCfg>();
  /// <summary>
  /// Dict is the stored dictionary itself.
  /// </summary>
  public Dictionary<int, GameResultCfg> Dict=> mDict;
  public void Deserialize(DynamicPacket packet)
  {
    // Everything after this count belongs to the rows; a count that does not match the data
    // misaligns every table read after this one.
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      GameResultCfg data = new GameResultCfg();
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
  public GameResultCfg GetDataByID(int id)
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
