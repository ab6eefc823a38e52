/// <summary>
/// A config row read in declared order; MountType arrives as a raw int and Time as a float, and
/// neither is checked.
/// </summary>
public class EffectCfg {
  public int ID;
  public string EffectConst; // 特效名称
  public string Prefab;
  public int MountType;
  public string BoneName;
  public float Time;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    EffectConst = packet.PackReadString();
    Prefab = packet.PackReadString();
    MountType = packet.PackReadInt32();
    BoneName = packet.PackReadString();
    Time = packet.PackReadFloat();
  }
}
