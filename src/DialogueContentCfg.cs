/*
 * A config row whose NextID column arrives as one string, passed with '&' to
 * SheetGenCommonFunc.GetListInt to give a List<int>; the other fields are read directly in
 * declared order.
 */
using System.Collections.Generic;
public class DialogueContentCfg {
  public int ID;
  public List<int> NextID;
  public string Title;
  public string Content;
  public string Name;
  public int CharacterID;
  public string BG;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    NextID = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
    Title = packet.PackReadString();
    Content = packet.PackReadString();
    Name = packet.PackReadString();
    CharacterID = packet.PackReadInt32();
    BG = packet.PackReadString();
  }
}
