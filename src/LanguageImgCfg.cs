/// <summary>
/// A config row of an ID and five strings, one per language column, which Deserialize reads from
/// ChineseSimplified through Vietnamese in declared order.
/// </summary>
public class LanguageImgCfg {
  public int ID;
  public string ChineseSimplified;
  public string ChineseTraditional;
  public string English;
  public string Japanese;
  public string Vietnamese;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    ChineseSimplified = packet.PackReadString();
    ChineseTraditional = packet.PackReadString();
    English = packet.PackReadString();
    Japanese = packet.PackReadString();
    Vietnamese = packet.PackReadString();
  }
}
