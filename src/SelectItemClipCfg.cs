/// <summary>
/// Clickable item on a clip: the clip it leads to, its image and position.
/// </summary>
public class SelectItemClipCfg
{
    public int ID;
    public int MovieClipID;
    public string ImgPath;
    public float X;
    public float Y;

    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        MovieClipID = packet.PackReadInt32();
        ImgPath = packet.PackReadString();
        X = packet.PackReadFloat();
        Y = packet.PackReadFloat();
    }
}
