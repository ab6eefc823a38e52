/// <summary>
/// A config row of three ints, read from the packet as ID, MovieClipId and DoubtValue.
/// </summary>
public class DoubtJumpCfg {
  public int ID;
  public int MovieClipId;
  public int DoubtValue;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    MovieClipId = packet.PackReadInt32();
    DoubtValue = packet.PackReadInt32();
  }
}
