using System.IO;
using System.Text;

/// <summary>
/// Sequential reader of the config packet: little-endian int32 and float, bool as one byte,
/// string as an int32 byte length and UTF-8 bytes.
/// </summary>
public class DynamicPacket
{
    BinaryReader reader;

    public DynamicPacket(byte[] data)
    {
        reader = new BinaryReader(new MemoryStream(data));
    }

    public int PackReadInt32()
    {
        return reader.ReadInt32();
    }

    public float PackReadFloat()
    {
        return reader.ReadSingle();
    }

    public bool PackReadBoolean()
    {
        return reader.ReadBoolean();
    }

    public string PackReadString()
    {
        return Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
    }
}
