/// <summary>
/// UI form name and the prefab key it is loaded from.
/// </summary>
public class UIPrefabCfg
{
    public int ID;
    public string Name;
    public string Path;

    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Name = packet.PackReadString();
        Path = packet.PackReadString();
    }
}
