// Stand-in for Steamworks.NET's SteamUser, SteamApps, SteamUtils and SteamNetworking (signed-in user, ownership, region, P2P).
// SteamApps answers unpaid: StandInSubscribed is false and only a test's own call may set it;
// no host flag, config or environment variable sets it.
using System.Globalization;
using System.Security.Cryptography;

namespace Steamworks
{
    public static class SteamUser
    {
        static uint lastTicket;

        public static CSteamID GetSteamID()
        {
            return new CSteamID { m_SteamID = 76561197960265729UL };
        }

        public static HAuthTicket GetAuthTicketForWebApi(string identity)
        {
            SteamAPI.Post(new GetTicketForWebApiResponse_t { m_eResult = EResult.k_EResultOK, m_rgubTicket = RandomNumberGenerator.GetBytes(64) });
            return new HAuthTicket { m_HAuthTicket = ++lastTicket };
        }

        public static void CancelAuthTicket(HAuthTicket ticket)
        {
        }
    }

    public static class SteamApps
    {
        public static bool StandInSubscribed;

        public static bool BIsSubscribedApp(AppId_t appId)
        {
            return SteamAPI.initialized && StandInSubscribed;
        }
    }

    public static class SteamUtils
    {
        // The country of the machine's current culture ("" for a culture with no country).
        public static string GetIPCountry()
        {
            string culture = CultureInfo.CurrentCulture.Name;
            return culture.Contains("-") ? new RegionInfo(culture).TwoLetterISORegionName : "";
        }
    }

    public static class SteamNetworking
    {
        public static bool IsP2PPacketAvailable(out uint size, int channel)
        {
            size = 0;
            return false;
        }
    }
}
