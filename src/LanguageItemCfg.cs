/// <summary>
/// Holds an ID and five language strings read in declared order, the same row layout LanguageImgCfg
/// uses, so both tables read identically from the packet.
/// </summary>
public class LanguageItemCfg {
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
