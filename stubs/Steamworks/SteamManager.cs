// Stand-in for Steamworks.NET's sample SteamManager script: Initialized is the stand-in's SteamAPI init state.
public static class SteamManager
{
    public static bool Initialized
    {
        get { return Steamworks.SteamAPI.initialized; }
    }
}
