/// <summary>
/// Task of a clip (Type 1 = main task), shown on the phone memo page and the task panel.
/// </summary>
public class TaskCfg
{
    public int ID;
    public int MovieClipID;
    public int Type;
    public string Describe;
    public int DescribeLID;
    public int DeseribeLID1;
    public string GiftImage;
    public float Duration;

    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        MovieClipID = packet.PackReadInt32();
        Type = packet.PackReadInt32();
        Describe = packet.PackReadString();
        DescribeLID = packet.PackReadInt32();
        DeseribeLID1 = packet.PackReadInt32();
        GiftImage = packet.PackReadString();
        Duration = packet.PackReadFloat();
    }
}
