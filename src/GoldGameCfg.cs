/// <summary>
/// A config row of ID, Type, Time, AreaId and xxx, read from the packet as int, int, float, int,
/// float.
/// </summary>
public class GoldGameCfg {
  public int ID;
  public int Type;
  public float Time;
  public int AreaId;
  public float xxx;
  
  /// <summary>
  /// Read order follows the columns.
  /// </summary>
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    Type = packet.PackReadInt32();
    Time = packet.PackReadFloat();
    AreaId = packet.PackReadInt32();
    xxx = packet.PackReadFloat();
  }
}
