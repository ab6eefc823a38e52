/// <summary>
/// Fixed plays on the next player of MediaPlayerManager's ring; Normal on the shared player.
/// </summary>
public enum MediaPlayerShowType
{
    Fixed,
    Normal,
}
