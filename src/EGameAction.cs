/// <summary>
/// Rebindable actions of the control settings: the video keys GameWin and VideoManager read.
/// </summary>
public enum EGameAction
{
    PlayPause,
    Rewind,
    Forward,
    Skip,
    Menu,
}
