/// <summary>
/// A config row keyed by ID with the same fourteen-field layout as CharacterDoubtCfg, except
/// LoveValue sits where DoubtValue is; CharacterLoveCfgMgr creates and fills one per row.
/// </summary>
public class CharacterLoveCfg {
  public int ID;
  public int MovieClipId;
  public int CharacterID;
  public int LoveValue;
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
  /// Each read takes the next value from the packet, so these reads must stay in the packed column
  /// order.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    MovieClipId = packet.PackReadInt32();
    CharacterID = packet.PackReadInt32();
    LoveValue = packet.PackReadInt32();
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
