/// <summary>
/// A config row read in declared order: ID, txt1, four ints from CharacterID to LoveUpperLimit,
/// then three path strings; moving any read shifts every value after it.
/// </summary>
public class GameResultCfg {
  public int ID;
  public string txt1;
  public int CharacterID;
  public int RewardNum;
  public int SamllRewardNum;
  public int LoveUpperLimit;
  public string PhotoPath;
  public string NameImagePath;
  public string PicturePath;
  
  public void Deserialize(DynamicPacket packet)
  {
    ID = packet.PackReadInt32();
    txt1 = packet.PackReadString();
    CharacterID = packet.PackReadInt32();
    RewardNum = packet.PackReadInt32();
    SamllRewardNum = packet.PackReadInt32();
    LoveUpperLimit = packet.PackReadInt32();
    PhotoPath = packet.PackReadString();
    NameImagePath = packet.PackReadString();
    PicturePath = packet.PackReadString();
  }
}
