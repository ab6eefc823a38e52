/// <summary>
/// A config row that Deserialize fills in declared order, ending with a boolean read into
/// isCompleted, so each row's starting value for that flag comes from the data.
/// </summary>
public class ConditionInfoCfg {
  public int ID;
  public string ConditionName;
  public int Order;
  public string Description;
  public string Condition;
  public string ItemIconPath;
  public bool isCompleted;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    ConditionName = packet.PackReadString();
    Order = packet.PackReadInt32();
    Description = packet.PackReadString();
    Condition = packet.PackReadString();
    ItemIconPath = packet.PackReadString();
    isCompleted = packet.PackReadBoolean();
  }
}
