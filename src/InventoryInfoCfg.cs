/// <summary>
/// A config row read in declared order; itemCount and Order are taken as ints between ItemName and
/// the two trailing strings.
/// </summary>
public class InventoryInfoCfg {
  public int ID;
  public string ItemName;
  public int itemCount;
  public int Order;
  public string Description;
  public string ItemIconPath;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    ItemName = packet.PackReadString();
    itemCount = packet.PackReadInt32();
    Order = packet.PackReadInt32();
    Description = packet.PackReadString();
    ItemIconPath = packet.PackReadString();
  }
}
