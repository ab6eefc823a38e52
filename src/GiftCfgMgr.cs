/*
 * Keeps the GiftCfg rows in an ID-keyed dictionary held by a singleton built on first Instance
 * access, loaded by Deserialize from the shared packet.
 */
using System.Collections.Generic;
public class GiftCfgMgr {
  private static GiftCfgMgr mInstance;
  public static GiftCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new GiftCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, GiftCfg> mDict = new Dictionary<int, GiftCfg>();
  public Dictionary<int, GiftCfg> Dict=> mDict;
  /// <summary>
  /// Each row replaces any earlier one with the same ID; a count of zero or less leaves the
  /// dictionary as it was.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      GiftCfg data = new GiftCfg();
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
  public GiftCfg GetDataByID(int id)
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
