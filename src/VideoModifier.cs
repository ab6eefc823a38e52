using System.Threading.Tasks;

/// <summary>
/// Hook of the encrypted and obscured video paths (GlobalConfig.isPlayEncryptVideo and
/// isPlayObscureVideo, both off). It decodes nothing: every name and path is handed back unchanged.
/// </summary>
public static class VideoModifier
{
    public static string RemovePrefix(string fullPath, string name)
    {
        return fullPath;
    }

    public static Task RemovePrefixAsync(string fullPath, string name)
    {
        return Task.CompletedTask;
    }

    public static string GetObscureFilename(string name)
    {
        return name;
    }
}
