/// <summary>
/// One row of a config table, keyed by ID; CharacterDoubtCfgMgr builds one per row and calls
/// Deserialize to fill it from the shared packet.
/// </summary>
public class CharacterDoubtCfg {
  public int ID;
  public int MovieClipId;
  public int CharacterID;
  public int DoubtValue;
  public int Time;
  public float CDTime;
  public string Path;
  public float PosX;
  public float PosY;
  public float PosZ;
  public float Scale;
  public float Duration;
  public int MovieClipID;
  public string AudioPath;
  
  /// <summary>
  /// Reads the fourteen fields in declared order, each read taking the next value from the packet,
  /// so changing the order shifts every later field and every later table.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    MovieClipId = packet.PackReadInt32();
    CharacterID = packet.PackReadInt32();
    DoubtValue = packet.PackReadInt32();
    Time = packet.PackReadInt32();
    CDTime = packet.PackReadFloat();
    Path = packet.PackReadString();
    PosX = packet.PackReadFloat();
    PosY = packet.PackReadFloat();
    PosZ = packet.PackReadFloat();
    Scale = packet.PackReadFloat();
    Duration = packet.PackReadFloat();
    MovieClipID = packet.PackReadInt32();
    AudioPath = packet.PackReadString();
  }
}
