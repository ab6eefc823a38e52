/// <summary>
/// A config row read in declared order: ID, a string, DescribeLID, a second string, MovieClipID,
/// then Time and Duration as floats.
/// </summary>
public class DeadPanelCfg {
  public int ID;
  public string Describe;
  public int DescribeLID;
  public string Describe1;
  public int MovieClipID;
  public float Time;
  public float Duration;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    Describe = packet.PackReadString();
    DescribeLID = packet.PackReadInt32();
    Describe1 = packet.PackReadString();
    MovieClipID = packet.PackReadInt32();
    Time = packet.PackReadFloat();
    Duration = packet.PackReadFloat();
  }
}
