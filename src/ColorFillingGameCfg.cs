/// <summary>
/// A config row: Deserialize reads an int ID, then the two float fields in declared order, from the
/// packet.
/// </summary>
public class ColorFillingGameCfg {
  public int ID;
  public float NGMaskBadPercentage;
  public float InkBadPercentage;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    NGMaskBadPercentage = packet.PackReadFloat();
    InkBadPercentage = packet.PackReadFloat();
  }
}
