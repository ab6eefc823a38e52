// Stand-in for Steamworks.NET's id types AppId_t, CSteamID and HAuthTicket.
namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;

        public static explicit operator AppId_t(uint value)
        {
            return new AppId_t { m_AppId = value };
        }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public struct HAuthTicket
    {
        public static readonly HAuthTicket Invalid = new HAuthTicket();
        public uint m_HAuthTicket;

        public static bool operator ==(HAuthTicket a, HAuthTicket b)
        {
            return a.m_HAuthTicket == b.m_HAuthTicket;
        }

        public static bool operator !=(HAuthTicket a, HAuthTicket b)
        {
            return !(a == b);
        }
    }
}
