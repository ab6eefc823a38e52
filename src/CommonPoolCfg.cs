/// <summary>
/// A config row whose Deserialize reads the int ID and then three strings from the packet in
/// declared order.
/// </summary>
public class CommonPoolCfg {
  public int ID;
  public string SkillConst;
  public string SkillName;
  public string Prefab;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    SkillConst = packet.PackReadString();
    SkillName = packet.PackReadString();
    Prefab = packet.PackReadString();
  }
}
