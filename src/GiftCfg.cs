/// <summary>
/// A config row in which Name and Information are each followed by an int language id, with Price
/// read between the two pairs, all in declared order.
/// </summary>
public class GiftCfg {
  public int ID;
  public string Name;
  public int NameLanguageId;
  public int Price;
  public string Information;
  public int InformationLanguageId;
  public string Icon;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    Name = packet.PackReadString();
    NameLanguageId = packet.PackReadInt32();
    Price = packet.PackReadInt32();
    Information = packet.PackReadString();
    InformationLanguageId = packet.PackReadInt32();
    Icon = packet.PackReadString();
  }
}
