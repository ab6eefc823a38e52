/*
 * Stores ColorFillingGameCfg rows by ID in a singleton's dictionary, which Deserialize fills from
 * the packet and the two lookups query without changing it.
 */
using System.Collections.Generic;
public class ColorFillingGameCfgMgr {
  private static ColorFillingGameCfgMgr mInstance;
  public static ColorFillingGameCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new ColorFillingGameCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, ColorFillingGameCfg> mDict = new Dictionary<int, ColorFillingGameCfg>();
  public Dictionary<int, ColorFillingGameCfg> Dict=> mDict;
  public void Deserialize(DynamicPacket packet)
  {
    // Example: count 3 with IDs 7, 8, 7 reads three rows but leaves two entries, the third row
    // sitting under 7.
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      ColorFillingGameCfg data = new ColorFillingGameCfg();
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
  /// Returns null for an unknown ID rather than throwing.
  /// </summary>
  public ColorFillingGameCfg GetDataByID(int id)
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
