/*
 * Maps ID to DialogueContentCfg in a dictionary owned by a lazily built singleton; Deserialize
 * loads it, and GetDataByID or the live Dict read it.
 */
using System.Collections.Generic;
public class DialogueContentCfgMgr {
  private static DialogueContentCfgMgr mInstance;
  public static DialogueContentCfgMgr Instance {
      get {
          if (mInstance == null)
          {
              mInstance = new DialogueContentCfgMgr();
          }
          return mInstance;
      }
  }
  private Dictionary<int, DialogueContentCfg> mDict = new Dictionary<int, DialogueContentCfg>();
  public Dictionary<int, DialogueContentCfg> Dict=> mDict;
  /// <summary>
  /// Reads the count and then each row in turn; each row also consumes its NextID string, and a
  /// later row with a known ID overwrites the earlier one.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    int iCount = packet.PackReadInt32();
    for (int i = 0; i < iCount; i++)
    {
      DialogueContentCfg data = new DialogueContentCfg();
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
  public DialogueContentCfg GetDataByID(int id)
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
