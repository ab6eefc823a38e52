/// <summary>
/// Frame-animation effect: prefab, sprite sheet path and frame count.
/// </summary>
public class SequenceEffectCfg
{
    public int ID;
    public string Prefab;
    public string SpritePath;
    public int SpriteCount;

    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Prefab = packet.PackReadString();
        SpritePath = packet.PackReadString();
        SpriteCount = packet.PackReadInt32();
    }
}
